/*
 * Fills the pre-battle reward panel for one level. It shows the first-clear prizes for one, two
 * and three stars, the star conditions, the stars already earned and the normal drop. Init stores
 * the group and level id that EnterBattle later uses to set the current mission before it loads
 * the loading scene, so Init must run first. Awake publishes the instance through a static field.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class BattleReward : MonoBehaviour  {
    public GameObject[] m_Obj;
    public UISprite[] m_Sprite;
    public UILabel[] m_Label;
    public UISprite[] m_Star;
    public UILabel[] m_StarTips;

    int id;
    string group;

    /// <summary>
    /// Each Awake overwrites this field, so it points to the most recently awakened panel.
    /// </summary>
    [HideInInspector]
    public static BattleReward _Instance;

    public void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// Reward strings hold comma-separated item ids, with each count at the matching position.
    /// Example: oneStar "5,9" with oneNum "2,1" shows item 5 with 2 and item 9 with 1. Each tier
    /// shows one or two entries, and ids past the second are ignored.
    /// </summary>
    public void Init( string group , int id )
    {
        this.group = group;
        this.id = id;

        // This call runs before the prize lookup, so the level controller is updated even when no
        // first-prize row exists.
        LevelController._Instance.SetLevelScale(id);

        FirstPrizeVo fpvo = Managers.Data.GetFirstPrizeById(group , id);
        
        // With no first-prize row, the panel keeps its previous contents, normal rewards included.
        if(fpvo!=null)
        {
            string[] oneStarIds = fpvo.oneStar.Split(',');
            string[] oneStarNums = fpvo.oneNum.Split(',');

            // Only ids are trimmed; counts go to the label exactly as split, spaces and all.
            ItemProVo itemvo = Managers.Data.GetProItem(int.Parse(oneStarIds[0].Trim()));
            m_Sprite[0].spriteName = itemvo.icon;
            m_Label[0].text = oneStarNums[0];
            // m_Obj[1] is the one-star tier's second slot and is toggled by the number of ids; the
            // first slot is never toggled.
            if(oneStarIds.Length>1)
            {
                m_Obj[1].SetActive(true);
                itemvo = Managers.Data.GetProItem(int.Parse(oneStarIds[1].Trim()));
                m_Sprite[1].spriteName = itemvo.icon;
                m_Label[1].text = oneStarNums[1];
            }else {
                m_Obj[1].SetActive(false);
            }

            string[] twoStarIds = fpvo.twoStar.Split(',');
            string[] twoStarNums = fpvo.twoNum.Split(',');

            itemvo = Managers.Data.GetProItem( int.Parse( twoStarIds[0].Trim() ));
            m_Sprite[2].spriteName = itemvo.icon;
            m_Label[2].text = twoStarNums[0];
            if (twoStarIds.Length > 1)
            {
                m_Obj[3].SetActive(true);
                itemvo = Managers.Data.GetProItem(int.Parse(twoStarIds[1].Trim()));
                m_Sprite[3].spriteName = itemvo.icon;
                m_Label[3].text = twoStarNums[1];
            }
            else
            {
                m_Obj[3].SetActive(false);
            }

            string[] threeStarIds = fpvo.threeStar.Split(',');
            string[] threeStarNums = fpvo.threeNum.Split(',');

            itemvo = Managers.Data.GetProItem(int.Parse( threeStarIds[0].Trim() ));
            m_Sprite[4].spriteName = itemvo.icon;
            m_Label[4].text = threeStarNums[0];
            if (threeStarIds.Length > 1)
            {
                m_Obj[5].SetActive(true);
                itemvo = Managers.Data.GetProItem(int.Parse(threeStarIds[1].Trim()));
                m_Sprite[5].spriteName = itemvo.icon;
                m_Label[5].text = threeStarNums[1];
            }
            else
            {
                m_Obj[5].SetActive(false);
            }
            // The three star conditions are shown as seconds, a percentage and a plain number.
            m_StarTips[0].text = fpvo.useTime + "s" ;
            m_StarTips[1].text = fpvo.lastHealth + "%";
            m_StarTips[2].text = fpvo.hitHead + "";

            // Without a saved record all three stars are hidden. Otherwise star i shows only when
            // lastStar[i] is 1.
            LevelInfo info = Managers.Player.GetCurrentLevelInfo(group , id);
            if(info==null)
            {
                m_Star[0].gameObject.SetActive(false);
                m_Star[1].gameObject.SetActive(false);
                m_Star[2].gameObject.SetActive(false);
            }else
            {
                for (int i = 0; i < info.lastStar.Length ; i++)
                {
                    m_Star[i].gameObject.SetActive(info.lastStar[i]==1 );
                }
            }

            // The result is used without a null check, so a level with a first-prize row also
            // needs a normal-prize row.
            NomalPrizeVO normalVo = Managers.Data.GetNormalPrizeById(group,id);
            string[] rIds = normalVo.rewardId.Split(',');
            string[] rNums = normalVo.rewardNum.Split(',');

            itemvo = Managers.Data.GetProItem(int.Parse( rIds[0].Trim() ));
            m_Sprite[6].spriteName = itemvo.icon;
            m_Label[6].text = rNums[0];
            if ( rIds.Length > 1)
            {
                m_Obj[7].SetActive(true);
                itemvo = Managers.Data.GetProItem(int.Parse(rIds[1].Trim()));
                m_Sprite[7].spriteName = itemvo.icon;
                m_Label[7].text = rNums[1];
            }
            else
            {
                m_Obj[7].SetActive(false);
            }

        }

        LevelVo vo = Managers.Data.levelsDic[group].Find(o => o.mission_id == id);
    }


    /// <summary>
    /// Uses the group and id from the last Init and resets deadCreate to 0 before loading.
    /// </summary>
    public void EnterBattle()
    {
        Debug.Log("enterBattle");
        Managers.Mission.currMission = id;

        // Find returns null if no level in the group has this mission id.
        Managers.Mission.currLevel = Managers.Data.levelsDic[group].Find(o=>o.mission_id == id);
        Managers.Mission.deadCreate = 0;

        // The loading scene is loaded asynchronously, not the level scene itself.
        SceneManager.LoadSceneAsync("Loading");
    }
}
