/*
 * Shows one level's number, up to three stars and whether it is open.
 */
using UnityEngine;

public class LevelRender : MonoBehaviour
{
	public GameObject[] stars;
	public GameObject selectpanel;
	public UILabel num;
	public GameObject openPanel;

	public LevelVo vo;
	public bool isOpen;

	public void SetVO (LevelVo vo)
	{
		this.vo = vo;
		num.text = vo.mission_id.ToString ();
	}

	public void SetStar (int num)
	{
		// Stars below num are shown: num 2 lights stars 0 and 1, and 3 or more lights all three.
		// stars needs three entries.
		for (int i = 0; i < 3; i++) {
			GameObject star = stars [i];
			NGUITools.SetActive (star, i < num);
		}
	}

	public void SetOpen (bool open)
	{
		isOpen = open;


		if (open) {
			NGUITools.SetActive (openPanel, true);
		} else {
			NGUITools.SetActive (openPanel, false);
		}
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
