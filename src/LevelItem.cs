/*
 * One level button. SetCurrentLevel shows its reward object, and enabling the button calls an
 * update hook.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour {

    public int level;

    public UILabel levelLabel;

    public GameObject line;

    public UISprite lineSprite ;
    public UISprite markSprite;

    public Color defalutColor;
    public GameObject reward;

    public Color lockedColor = Color.gray;

    public UISprite[] m_Stars;

    public void SetCurrentLevel()
	{
        reward.SetActive(true);
	}

	private void OnEnable()
	{
        OnUpdateUI();
	}

    /// <summary>
    /// This method has no body, so enabling changes nothing.
    /// </summary>
    private void OnUpdateUI()
    {

    }
}
