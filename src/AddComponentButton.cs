/*
 * Places a chosen part onto the driller during a level-up. It only responds once MainGameLogic's
 * transition has fully reached 1. Hovering the button's collider lights its highlighter. A click
 * instantiates the Component prefab at each extension slot flagged as selected, asks
 * DrillerControl to open neighbouring slots and drop the used one, then ends the level-up through
 * MainGameLogic.
 */
using UnityEngine;

public class AddComponentButton : MonoBehaviour
{
    public GameObject Component;
    public string Name;
    public string Description;
    public bool Highlighted;

    private SpriteRenderer m_highlighter;
    private MainGameLogic m_mainGameLogic;
    private bool m_enabled;
    private DrillerControl m_driller;

    private void Start()
    {
        m_highlighter = transform.FindChild("Highlighted").GetComponent<SpriteRenderer>();
        m_mainGameLogic = GameObject.Find("MainGameLogic").GetComponent<MainGameLogic>();
        m_driller = GameObject.Find("Driller").GetComponent<DrillerControl>();
    }

    private void Update()
    {
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(mousePos);
        // The exact comparison works because MainGameLogic clamps the transition to 0..1, so the
        // button stays inactive until the fade-in has finished.
        m_enabled = m_mainGameLogic.TransitionParam == 1.0f;
        if (!m_enabled)
        {
            m_highlighter.enabled = false;
            return;
        }

        Highlighted = GetComponent<Collider2D>().OverlapPoint(mouseWorldPos);
        if (Highlighted && Input.GetMouseButtonDown(0))
        {
            ExtensionLogic[] extensions = FindObjectsOfType<ExtensionLogic>();
            foreach (ExtensionLogic extension in extensions)
            {
                if (extension.ThisIsSelected)
                {
                    GameObject newObject = Instantiate(Component) as GameObject;
                    newObject.transform.position = extension.transform.position;
                    newObject.transform.parent = extension.transform.parent;
                    newObject.transform.localRotation = Quaternion.identity;

                    Vector3 localPos = extension.transform.localPosition;
                    // Slot positions are whole-unit offsets in the driller's local space, and
                    // rounding turns (1.0001, -0.9998) into the cell (1, -1) used by
                    // DrillerControl.
                    int x = Mathf.RoundToInt(localPos.x);
                    int y = Mathf.RoundToInt(localPos.y);
                    // Any part except "Drill" opens the four neighbouring cells, and AddExtension
                    // skips cells that already hold a slot or a child.
                    if (Name != "Drill")
                    {
                        m_driller.AddExtension(x + 1, y);
                        m_driller.AddExtension(x - 1, y);
                        m_driller.AddExtension(x, y + 1);
                        m_driller.AddExtension(x, y - 1);
                    }

                    m_driller.RemoveExtension(x, y);

                    m_mainGameLogic.EndLevelUp();
                }
            }
        }

        m_highlighter.enabled = Highlighted;
    }
}
