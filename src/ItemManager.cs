/*
 * Handles taps on booster items. Each left click casts a ray from camera2d. A hit on a collider
 * tagged Item with a positive Amount spends one use, flashes that item's myFail object for 0.3 s
 * and fires the booster matching its ID through GameOperations. IDs 0 to 4 map to paint, color
 * splash, color bomb, big bomb and linear bomb; any other ID still uses up one Amount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour
{
    public static ItemManager instance;

    public Camera camera2d;
    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = camera2d.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // Only colliders within 1000 units of the camera along the ray are hit.
            if (Physics.Raycast(ray, out hit, 1000))
            {
                if (hit.collider.tag == "Item")
                {
                    ItemObject io = hit.collider.gameObject.GetComponent<ItemObject>();
                    if (io.Amount > 0)
                    {
                        io.Amount--;

                        StartCoroutine(SelectItem(io));

                        switch (io.ID)
                        {
                            case 0:
                                StartCoroutine(UsingPaintBomb());
                                break;
                            case 1:
                                UsingColorSplashBomb();
                                break;
                            case 2:
                                UsingColorBomb();
                                break;
                            case 3:
                                UsingBigBomb();
                                break;
                            case 4:
                                UsingLinearBomb();
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The hint is stopped and 0.1 s pass before the board is repainted, so hint animations do not
    /// run on items being repainted.
    /// </summary>
    IEnumerator UsingPaintBomb()
    {
        GameOperations.instance.StopShowingHint();
        yield return new WaitForSeconds(0.1f);
        GameOperations.instance.ChangeItemPaint();
    }

    void UsingColorSplashBomb()
    {
        GameOperations.instance.ChangeItem(BlockType.ColorSplashBomb, SpecialBlock.Color);
    }

    void UsingColorBomb()
    {
        GameOperations.instance.ChangeItem(BlockType.ColorBomb, SpecialBlock.Color);
    }

    void UsingBigBomb()
    {
        GameOperations.instance.ChangeItem(BlockType.BigBomb, SpecialBlock.Color);
    }

    void UsingLinearBomb()
    {
        GameOperations.instance.ChangeItem(BlockType.LinearBomb, SpecialBlock.Color);
    }

    /// <summary>
    /// Shows myFail for 0.3 s as the tap feedback, then hides it again.
    /// </summary>
    IEnumerator SelectItem(ItemObject io)
    {
        io.myFail.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        io.myFail.SetActive(false);
    }
}
