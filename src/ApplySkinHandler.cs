/*
 * Textures every listed renderer once on wake, with the new or original skin chosen by the current
 * gun's skin flag.
 */
using UnityEngine;

public class ApplySkinHandler : MonoBehaviour
{
    public MeshRenderer[] meshes;
    public Texture originalSkin;
    public Texture newSkin;

    void Awake()
    {
        foreach (MeshRenderer mesh in meshes)
        {
            mesh.material.mainTexture = Constants.applySkin[Constants.gunIndex] ? newSkin : originalSkin;
        }
    }
}
