/*
 * Assigns the base pay-table texture from Resources to this object's UITexture when it wakes.
 */
using UnityEngine;

public class LoadPayTableResource : MonoBehaviour {


    // Use this for initialization
    void Awake()
    {
        Texture2D Ptexture = (Texture2D)Resources.Load("ui/1_PT_Base", typeof(Texture2D));
       transform.GetComponent<UITexture>().mainTexture = Ptexture;
    }


}
