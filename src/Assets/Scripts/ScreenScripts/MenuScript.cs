using UnityEngine;

public class MenuScript : MonoBehaviour
{
    UI_Manager _uIManager;

    private void Awake()
    {
        _uIManager = FindFirstObjectByType<UI_Manager>();
    }

    public void Deactivate()
    {//called by animator every time exiting menu was completed
        _uIManager._menuOpen = false;
        gameObject.SetActive(false);
        // Reset after deactivation so the next opening starts from _menuInitiatePos.
        transform.localPosition = _uIManager._menuInitiatePos;//ensure that the menu is back at its original pos
    }

    public void Continue()
    {
        // _menuOpen is cleared in Deactivate, not here.
        _uIManager.CloseMenu();
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
