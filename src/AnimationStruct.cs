/// <summary>
/// A value type pairing a name with a float length, copied on assignment.
/// </summary>
public struct AnimationStruct
{
	public string name;
	public float length;
}
