/*
 * Persists the map camera's x and y in PlayerPrefs under two fixed keys; z is dropped on save, and
 * a key that was never set reads back as 0.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour {

    private readonly string MapCameraX = "MapCameraX";
    private readonly string MapCameraY = "MapCameraY";

    public void SetMapCameraPos(Vector3 pos)
    {
        PlayerPrefs.SetFloat(MapCameraX, pos.x);
        PlayerPrefs.SetFloat(MapCameraY, pos.y);
    }

    public Vector2 GetMapCameraPos()
    {
        float x = PlayerPrefs.GetFloat(MapCameraX,0);
        float y = PlayerPrefs.GetFloat(MapCameraY,0);
        return new Vector2(x, y);
    }

}
