/*
 * Drives one spawned enemy from its MonsterVo. Init copies hp and attack onto the TacticalAI
 * components and may build a floating HUD, which Update keeps over the head while the enemy is
 * visible. Damage messages swap body parts by health threshold and pass hpPer to the
 * MissionController. The death message spawns debris, reports the kill and may drop an item.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyController : MonoBehaviour
{
    private MissionController mController;
    private MonsterVo _vo;
    /// <summary>
    /// Static, so every enemy shares one flag, and its value at death goes to OnMonsterDie.
    /// </summary>
    public static bool shootHead = false;
    public Renderer render;
    private UILabel lbl_distance;
    private UILabel lbl_name;
    private bool death;
    public Transform headPos;

    public List<HideBody> m_HideBody;
    public List<GameObject> m_WholeHideBody;
    public DeadCreate m_DeadCreate;

    private GameObject enemyHud;

    void Start()
    {
    }

    /// <summary>
    /// _vo is set before setProp because setProp reads it. The HUD is a separate root object and
    /// stays hidden here until Update sees the enemy rendered.
    /// </summary>
    public void Init(MissionController mc, MonsterVo vo)
    {
        mController = mc;
        _vo = vo;
        setProp();
        //add HUD
        if (_vo.show_dis == 1)
        {
            var enemyPrefab = Resources.Load("Enemy_info") as GameObject;
            if (enemyPrefab != null)
            {
                enemyHud = Instantiate(enemyPrefab);
                var distanceTrans = enemyHud.transform.FindChild("Distance");
                lbl_distance = distanceTrans.GetComponent<UILabel>();
                NGUITools.SetActive(enemyHud, false);
                var hpTrans = enemyHud.transform.FindChild("HP");
                if (_vo.show_name == 1)
                {
                    NGUITools.SetActive(hpTrans.gameObject, true);
                    lbl_name = hpTrans.GetComponent<UILabel>();
                    lbl_name.text = _vo.name + "\n100%";
                }
                else
                    NGUITools.SetActive(hpTrans.gameObject, false);
                  
            }
        }
    }

    /// <summary>
    /// Sets both current and max health to the monster's hp. When a gun and its bullet object
    /// exist, it writes attack into that bullet's BulletScript.
    /// </summary>
    private void setProp()
    {
        TacticalAI.HealthScript h = GetComponent<TacticalAI.HealthScript>();
        h.health = h.maxHealth = _vo.hp;

        TacticalAI.GunScript gun = GetComponent<TacticalAI.GunScript>();
        if (gun)
        {
            GameObject bullet = gun.bulletObject;
            if (bullet)
                bullet.GetComponent<TacticalAI.BulletScript>().damage = _vo.attack;
        }
    }

    /// <summary>
    /// The death flag makes repeat calls return at once and also stops Update from moving the HUD.
    /// </summary>
    void OnAIDeath()
    {
        if (death)
            return;
        death = true;
        if (mController)
        {
            if (m_DeadCreate != null && m_DeadCreate.count > 0)
            {
                Instantiate(m_DeadCreate.explode).transform.position = this.transform.position;
                // Children step out diagonally: with count 3 they land 0.2, 0.4 and 0.6 units
                // along both x and z.
                for (int i = 0; i < m_DeadCreate.count; i++)
                    Instantiate(m_DeadCreate.child).transform.position = this.transform.position + new Vector3((i + 1) * 0.2f, 0f, (i + 1) * 0.2f);
            }
            mController.OnMonsterDie(_vo, shootHead);

            //%% 增加掉落物判断
            if (_vo.dropRatio > 0)
            {
                // The int Random.Range excludes 100, so rand is 0 to 99, and a dropRatio of 30
                // drops for rand 0 through 30.
                int rand = Random.Range(0, 100);
                if (_vo.dropRatio >= rand)
                {
                    // dropItems and dropItemNums are read at the same index, so they must line up.
                    int index = Random.Range(0, _vo.dropItems.Length);
                    string prefab = Managers.Data.GetProItem(_vo.dropItems[index]).prefab;
                    GameObject item = vp_Utility.Instantiate(Resources.Load<GameObject>("item/" + prefab), this.transform.position + new Vector3(0, 1.2f, 0), this.transform.rotation) as GameObject;
                    item.GetComponent<ItemPickup>().Init(_vo.dropItems[index], _vo.dropItemNums[index]);
                }
            }
        }

        if (enemyHud != null)
        {
            NGUITools.SetActive(enemyHud, false);
        }
    }

    /// <summary>
    /// Index of the last threshold entry shown; effect parts are switched on only when it changes.
    /// </summary>
    private int m_Index = -1;

    /// <summary>
    /// Hides every whole-body part, then switches back on the body parts of the entry chosen for
    /// hpPer.
    /// </summary>
    public void HideBody(float hpPer)
    {
        if (m_WholeHideBody == null)
            return;

        if (m_HideBody.Count == 0)
            return;

        foreach (GameObject g in m_WholeHideBody)
        {
            g.SetActive(false);
        }

        int index = GetTheIndexNear(hpPer);
        if (index != m_Index)
        {
            m_Index = index;
            if (m_HideBody[index].effectPart == null
                && m_HideBody[index].effectPart.Count == 0)
                return;
            foreach (GameObject g in m_HideBody[index].effectPart)
            {
                if (g == null)
                    continue;
                g.SetActive(true);
            }
        }

        foreach (GameObject g in m_HideBody[index].bodyPart)
        {
            g.SetActive(true);
        }
    }

    /// <summary>
    /// Returns the first entry whose blood is at or below hpPer, or the last entry if none is. With
    /// bloods 0.7, 0.4, 0 and hpPer 0.5 it returns 1, so entries are expected from high to low.
    /// </summary>
    public int GetTheIndexNear(float hpPer)
    {
        int index = -1;
        for (int i = 0; i < m_HideBody.Count; i++)
        {
            if (m_HideBody[i].blood <= hpPer)
            {
                index = i;
                break;
            }
        }

        if (index == -1)
        {
            index = m_HideBody.Count - 1;
        }

        return index;
    }

    /// <summary>
    /// hpPer is a fraction of full health, and negatives are clamped to 0. The label truncates, so
    /// 0.456 shows as 45%.
    /// </summary>
    void OnAIDamage(float hpPer)
    {
        if (hpPer <= 0f)
        {
            hpPer = 0f;
        }
        HideBody(hpPer);
        if (mController)
        {
            mController.OnEnemyDamage(hpPer);
        }
        if (lbl_name != null)
            lbl_name.text = _vo.name + "\n" + (int)(hpPer * 100f) + "%";
    }

    void OnAIDamageNum(float damage)
    {
        if (mController)
            mController.OnEnemyDamageNum(damage);
    }


    /// <summary>
    /// The HUD is not parented to the enemy, so it is destroyed here.
    /// </summary>
    void OnDestroy()
    {
        mController = null;
        _vo = null;
        if (enemyHud != null)
            Destroy(enemyHud);
    }

    void Update()
    {
        if (enemyHud != null && Camera.main && UICamera.currentCamera && render && !death)
        {
            if (render.isVisible)
            {
                NGUITools.SetActive(enemyHud, true);
                Camera myCamera = Camera.main;
                Camera uiCamera = UICamera.currentCamera;
                Vector3 tagPosition = headPos.position;
                // Projects the head from the main camera into the HUD's local space; z is zeroed
                // to keep it on the UI plane.
                Vector3 targetPos = NGUIMath.WorldToLocalPoint(tagPosition, myCamera, uiCamera, enemyHud.transform);
                targetPos.z = 0;
                enemyHud.transform.localPosition = targetPos;
                // Distance is measured to the enemy's root and truncated, so 12.8 shows as 12m.
                float distance = Vector3.Distance(myCamera.transform.position, transform.position);
                lbl_distance.text = (int)distance + "m";
            }
            else
                NGUITools.SetActive(enemyHud, false);
        }
    }
}
