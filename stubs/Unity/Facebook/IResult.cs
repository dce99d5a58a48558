// Stand-in for the Facebook SDK for Unity's IResult, the base of the result interfaces declared in
// src/Facebook/Unity: declaration only, there is no Facebook SDK here.
namespace Facebook.Unity
{
	public interface IResult
	{
	}
}
