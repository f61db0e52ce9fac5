/*
 * Named layer numbers and their single-bit masks, plus a helper that sets one layer on an object
 * and all of its descendants.
 */
using UnityEngine;

public class LayerHelper
{
    public const int kDefault = 0;
    public const int kObstacle = 8;
    public const int kPlayer = 10;
    public const int kScreenshotOnly = 11;
    public const int kNonScreenshot = 12;
    public const int kModal = 13;

    /// <summary>
    /// Each mask has only its layer's bit set. For example, kObstacle 8 gives 256 and kModal 13
    /// gives 8192.
    /// </summary>
    public const int kDefaultMask = 1<<kDefault;
    public const int kObstacleMask = 1<<kObstacle;
    public const int kModalMask = 1<<kModal;
    public const int kPlayerMask = 1<<kPlayer;
    public const int kScreenshotOnlyMask = 1<<kScreenshotOnly;
    public const int kNonScreenshotMask = 1<<kNonScreenshot;

    public static void SetLayerRecursively(GameObject obj, int layer)
    {
        if (null == obj)
        {
            return;
        }
        else
            obj.layer = layer;

        foreach (Transform tr in obj.transform)
        {
            if (tr == null)
            {
                continue;
            }
            SetLayerRecursively(tr.gameObject, layer);
        }
    }

    /// <summary>
    /// obj must not be null. The GameObject overload returns early on null, but this one reads
    /// obj.gameObject first.
    /// </summary>
    public static void SetLayerRecursively(Component obj, int layer)
    {
        SetLayerRecursively(obj.gameObject, layer);
    }
}
