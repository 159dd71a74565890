using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles taps on power-up items: one charge is spent per tap and the item's ID picks the effect.
/// </summary>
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
            if (Physics.Raycast(ray, out hit, 1000))
            {
                if (hit.collider.tag == "Item")
                {
                    ItemObject io = hit.collider.gameObject.GetComponent<ItemObject>();
                    // Items with no charges left ignore the tap entirely.
                    if (io.Amount > 0)
                    {
                        io.Amount--;

                        StartCoroutine(SelectItem(io));

                        switch (io.ID)
                        {
                            case 0:
                                StartCoroutine(UsingItem1());
                                break;
                            case 1:
                                UsingItem2();
                                break;
                            case 2:
                                UsingItem3();
                                break;
                            case 3:
                                UsingItem4();
                                break;
                            case 4:
                                UsingItem5();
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
    /// Hints stop first and painting waits 0.1 s, so no hint animation runs while tiles repaint.
    /// </summary>
    IEnumerator UsingItem1()
    {
        GameOperations.instance.StopShowingHint();
        yield return new WaitForSeconds(0.1f);
        GameOperations.instance.ChangeItemPaint();
    }

    void UsingItem2()
    {
        GameOperations.instance.ChangeItem(BlockType.ColorSplashBomb, SpecialBlock.Color);
    }

    void UsingItem3()
    {
        GameOperations.instance.ChangeItem(BlockType.ColorBomb, SpecialBlock.Color);
    }

    void UsingItem4()
    {
        GameOperations.instance.ChangeItem(BlockType.BigBomb, SpecialBlock.Color);
    }

    void UsingItem5()
    {
        GameOperations.instance.ChangeItem(BlockType.LinearBomb, SpecialBlock.Color);
    }

    /// <summary>
    /// Shows myFail for 0.3 s as tap feedback.
    /// </summary>
    IEnumerator SelectItem(ItemObject io)
    {
        io.myFail.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        io.myFail.SetActive(false);
    }
}
