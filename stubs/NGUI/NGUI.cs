// Stand-in for the NGUI user-interface package: widgets hold their values; nothing is drawn or laid out.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public Transform anchorTarget;

	public float alpha { get { return color.a; } set { color.a = value; } }

	public void SetAnchor(Transform target) { anchorTarget = target; }

	/// <summary>With no layout here, there are no anchor offsets to recompute.</summary>
	public void ResetAnchors() { }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget { }

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UITweener : MonoBehaviour { }

public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject { get; private set; }

	public void CenterOn(Transform target) { centeredObject = target.gameObject; }
}

public class EventDelegate
{
	public string methodName;
}
