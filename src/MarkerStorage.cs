using UnityEngine;
using System.Collections.Generic;


public class MarkerData
{
    /// <summary>
    /// The instance of the Marker
    /// </summary>
    public GameObject Obj;
    /// <summary>
    /// The world space location of the Marker
    /// </summary>
    public Vector3 Location;
    /// <summary>
    /// The scale of the Marker in terms of perspective to the minimap camera
    /// </summary>
    public Vector3 Scale;
    /// <summary>
    /// Color of the Marker
    /// </summary>
    public Color Color;

    /// <summary>
    /// If true, the Marker will be rotated away from the camera to face it in screenspace (how the camera originally sees it)
    /// </summary>
    public bool RotateAway;
    /// <summary>
    /// Whether the Marker is rotated away while off screen
    /// </summary>
    public bool RotateAwayOffScreen;
	
    /// <summary>
    /// If true, the Marker will not fade out as it enters the minimap clipping zones
    /// </summary>
    public bool AlwaysVisible;

	/// <summary>
	/// Set to 0 in the constructor.
	/// </summary>
	public float angle;

    public MinimapManager.MarkerStates State;
    public MinimapManager.MarkerSprites OffScreenSprite;
    public MinimapManager.MarkerSprites Sprite;

    public MarkerData(GameObject InObj, Vector3 InLocation, Vector3 InScale, Color InColor,bool InAlwaysVisible, bool InRotateAway, bool InRotateAwayOffScreen, MinimapManager.MarkerStates InState, MinimapManager.MarkerSprites InSprite, MinimapManager.MarkerSprites InOffScreenSprite)
    {
        Obj = InObj;
        Location = InLocation;
        Scale = InScale;
        Color = InColor;
        AlwaysVisible = InAlwaysVisible;
        RotateAway = InRotateAway;
        RotateAwayOffScreen = InRotateAwayOffScreen;
        State = InState;
        Sprite = InSprite;
        OffScreenSprite = InOffScreenSprite;
		angle = 0;
    }

    UISprite _cachedSprite;
    public UISprite uiSprite
    {
        get
        {
            // Looks up the UISprite on Obj on every access, so Obj must be non-null. The value
            // stored in _cachedSprite is never read back.
            return _cachedSprite = Obj.GetComponent<UISprite>();
        }
    }
}

/// <summary>
/// Holds the marker list. It starts empty, never null.
/// </summary>
public class MarkerStorage
{
    public List<MarkerData> Data = new List<MarkerData>();
}
