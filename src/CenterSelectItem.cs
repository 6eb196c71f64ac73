using UnityEngine;
using UnityEngine.UI;

public class CenterSelectItem : MonoBehaviour
{

    public RectTransform i_rtfmRotController;


    private float i_fOriginY;
    
    /// <summary>
    /// Uniform scale applied to the rotation controller, not to this object's own transform.
    /// </summary>
    public void SetScale(float fScale)
    {
		Vector3 vec3Scale = new Vector3 (fScale, fScale, fScale);

        i_rtfmRotController.localScale = vec3Scale;
    }

	void Awake()
    {
        i_fOriginY = i_rtfmRotController.anchoredPosition.y;
    }
	
	void Start()
    {

	}

    /// <summary>
    /// The Y position is set from i_fOriginY plus the delta, so repeated calls do not add up.
    /// i_fOriginY is the controller's Y when this item wakes.
    /// </summary>
    public void AdjustPositionY(float fDeltaY)
    {
        Vector2 vec2Pos = i_rtfmRotController.anchoredPosition;
        vec2Pos.y = i_fOriginY + fDeltaY;

        i_rtfmRotController.anchoredPosition = vec2Pos;
    }
}
