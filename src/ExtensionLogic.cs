/*
 * An empty slot on the driller where a part can be attached during a level-up. Its collider and
 * cog appear only when MainGameLogic's transition is exactly 1. Hovering within 0.4 units shows a
 * dim highlight, and on any click each slot becomes selected exactly when the cursor is within
 * that reach. AddComponentButton reads ThisIsSelected to place a part, and DrillerControl then
 * destroys the slot.
 */
using UnityEngine;

public class ExtensionLogic : MonoBehaviour
{
    private bool m_enabled;
    private Collider2D m_collider;
    private SpriteRenderer m_selected;
    private SpriteRenderer m_cog;
    private MainGameLogic m_mainGameLogic;
    public bool ThisIsSelected;
    private LevelUpGUIRoot m_upgradeGUI;

    private void Start ()
    {
        m_enabled = false;
        m_collider = GetComponent<Collider2D>();
        m_cog = transform.FindChild("Cog").GetComponent<SpriteRenderer>();
        m_selected = transform.FindChild("SchematicSelected").GetComponent<SpriteRenderer>();
        m_mainGameLogic = GameObject.Find("MainGameLogic").GetComponent<MainGameLogic>();
        m_upgradeGUI = GameObject.Find("LevelUPGUI").GetComponent<LevelUpGUIRoot>();
        ThisIsSelected = false;
        UpdateVisibility();
    }

    private void UpdateVisibility()
    {
        m_collider.enabled = m_enabled;
        m_cog.enabled = m_enabled;
        // This hides the selection sprite each frame; Update turns it back on only when the slot
        // is hovered or selected.
        m_selected.enabled = false;
    }

    private void Update ()
    {
        m_enabled = m_mainGameLogic.TransitionParam == 1.0f;

        UpdateVisibility();

        if (!m_enabled)
        {
            return;
        }

        Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(mousePos);
        float mouseDistance = ((Vector2)transform.position - (Vector2)mouseWorldPos).magnitude;
        bool pulseHighlight = false;
        if (mouseDistance <= 0.4f)
        {
            pulseHighlight = true;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Every slot handles the same click, so selection moves to the hovered slot, and a
            // click away from all slots clears them.
            ThisIsSelected = pulseHighlight;
        }
        m_selected.enabled = pulseHighlight || ThisIsSelected;
        // Selected slots are drawn white and hovered-only slots grey, both at half opacity.
        m_selected.color = !ThisIsSelected ? new Color(0.5f, 0.5f, 0.5f, 0.5f) : new Color(1.0f, 1.0f, 1.0f, 0.5f);
    }

    private void OnDestroy()
    {
        // Any slot destroyed, including one replaced by a part, clears the level-up GUI's
        // ShouldOpen flag.
        m_upgradeGUI.ShouldOpen = false;
    }
}
