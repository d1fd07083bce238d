/*
 * Brings a menu canvas forward by rewriting sorting orders: BackButtonOnClick finds the canvas
 * with the highest sortingOrder and passes its index to LayerSort, which reorders the array around
 * it.
 */
using UnityEngine;

public class CanvasSwitcher : MonoBehaviour
{
    /// <summary>
    /// Index into MenuLayers of the front canvas found by the last BackButtonOnClick. It is static,
    /// so it survives between calls and is shared by every instance.
    /// </summary>
    public static int mFrontLayer;
    public static string mFrontLayerName;
    public Canvas[] MenuLayers;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BackButtonOnClick()
    {

        for (int index = 0; index < MenuLayers.Length; index++)
        {

            if (MenuLayers[index].sortingOrder > -100 && index == 0)
            {
                mFrontLayer = index;
                mFrontLayerName = MenuLayers[index].name;
            }

            else if (MenuLayers[index].sortingOrder > MenuLayers[mFrontLayer].sortingOrder)
            {
                mFrontLayer = index;
                mFrontLayerName = MenuLayers[index].name;
            }
        }

        LayerSort(mFrontLayer);
    }

    public void LayerSort(int layerNumber)
    {
        for (int index = 0; index < MenuLayers.Length; index++)
        {

            // The canvas just before layerNumber gets order 1, index 0 gets 0, and each other
            // canvas gets one less than the canvas before it. With four canvases and layerNumber 2
            // the orders become 0, 1, 0, -1.
            if (index == layerNumber - 1)
            {
                MenuLayers[index].sortingOrder = 1;
            }

            else if (index != 0)
            {
                MenuLayers[index].sortingOrder = MenuLayers[index - 1].sortingOrder - 1;
            }
            else
            {
                MenuLayers[index].sortingOrder = 0;
            }
        }
    }
}
