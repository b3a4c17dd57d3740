/*
 * Base for canvas-driven panels. Awake caches the Canvas and GraphicRaycaster on the same object
 * and looks up the ItemsBox and the Player only when they are not assigned. Start finds the floor,
 * mid and top layers under UICanvas by path, so subclasses can search those layers afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseUI : MonoBehaviour
{
    public Canvas myCanvas;

    public GraphicRaycaster myRaycaster;
    public Player player;
    public ItemsBox itemsBox;
    public GameObject floor;
    public GameObject mid;
    public GameObject top;

    protected void Awake()
    {
        myCanvas = GetComponent<Canvas>();
        myRaycaster = GetComponent<GraphicRaycaster>();

        if (itemsBox == null)
        {
            itemsBox = GameObject.Find("ItemsBox").GetComponent<ItemsBox>();
        }

        if (player == null)
        {
            player = GameObject.FindWithTag("Player").GetComponent<Player>();
        }
    }

    protected void Start()
    {
        floor = GameObject.Find("UICanvas/floor");
        mid = GameObject.Find("UICanvas/mid");
        top = GameObject.Find("UICanvas/top");
    }

    public virtual void ShowMe()
    {
        // Showing and hiding toggle only the Canvas component, so the GameObject and its scripts
        // stay active.
        myCanvas.enabled = true;
    }

    public virtual void CloseMe()
    {
        myCanvas.enabled = false;
    }
}
