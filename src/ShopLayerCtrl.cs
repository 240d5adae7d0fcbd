using UnityEngine;

/// <summary>
/// Class of shop layer control.
/// </summary>
public class ShopLayerCtrl : MonoBehaviour {
    /// <summary>
    /// The layer character message.
    /// </summary>
    [SerializeField]
    private Transform m_LayerCharacterMessage;

    /// <summary>
    /// Set to layer character message.
    /// </summary>
    /// <param name="transform">Transform.</param>
	public void SetLayerToCharacterMessage( Transform transform )
	{
        // Passing false keeps the local position, rotation and scale, so the message is placed by
        // its local layout under the new parent.
        transform.SetParent( this.m_LayerCharacterMessage, false );
    }	//SetLayerToCharacterMessage()
};	//ShopLayerCtrl
