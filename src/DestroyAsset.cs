/*
 * Destroys its object at load when en_platform is set to Android; any other setting keeps it.
 */
using UnityEngine;

public class DestroyAsset : MonoBehaviour
{
    public RunPlatform en_platform;

    void Awake()
    {
        if (en_platform != RunPlatform.Editor)
        {
            if (en_platform == RunPlatform.Android)
                Destroy(gameObject);
        }
    }
}
