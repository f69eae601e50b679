using UnityEngine;

/// <summary>
/// The panel of part buttons: open while a level-up is on, closed once a part is placed.
/// </summary>
public class LevelUpGUIRoot : MonoBehaviour
{
    public bool ShouldOpen;
    private MainGameLogic m_mainGameLogic;

    private void Start()
    {
        m_mainGameLogic = GameObject.Find("MainGameLogic").GetComponent<MainGameLogic>();
    }

    private void Update()
    {
        // A level-up pause opens the panel; the slot a part takes closes it as it is destroyed.
        if (m_mainGameLogic.PauseMainGame)
        {
            ShouldOpen = true;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(ShouldOpen);
        }
    }
}
