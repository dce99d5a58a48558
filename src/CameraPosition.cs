/// <summary>
/// Static camera-position setting kept as a string, with a property that reads and writes it.
/// </summary>
public class CameraPosition
{	
	public static string Setting_CameraPosition = "-200,-100";
	public static string CameraPosStr
	{
		get{return Setting_CameraPosition; }
		set{
			Setting_CameraPosition = value;
		}
	}	

}
