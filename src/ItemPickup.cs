using UnityEngine;

/// <summary>
/// A dropped item, picked up once the player comes within radius. With a delay the player must
/// stay that long, the HUD following the progress; leaving early cancels it.
/// </summary>
public class ItemPickup : MonoBehaviour
{
    public float radius = 2f;
    public float delay;

    int m_ItemId;
    int m_Num;
    float m_StayTime;

    public void Init(int itemId, int num)
    {
        m_ItemId = itemId;
        m_Num = num;
    }

    bool PlayerNear()
    {
        foreach (Collider c in Physics.OverlapSphere(transform.position, radius))
        {
            if (c.GetComponent<PlayerController>() != null)
                return true;
        }
        return false;
    }

    void Update()
    {
        if (!PlayerNear())
        {
            if (m_StayTime > 0)
            {
                m_StayTime = 0;
                Messenger.Broadcast("ADD_ITEM_DELAY_FAIL");
            }
            return;
        }

        if (delay <= 0)
        {
            Messenger<int, int>.Broadcast("ADD_ITEM_DIRCTORY", m_ItemId, m_Num);
            Destroy(gameObject);
            return;
        }

        m_StayTime += Time.deltaTime;
        Messenger<float>.Broadcast("ADD_ITEM_DELAY_STAY", Mathf.Clamp01(m_StayTime / delay));
        if (m_StayTime >= delay)
        {
            Messenger<int, int>.Broadcast("ADD_ITEM_DELAY_SUC", m_ItemId, m_Num);
            Destroy(gameObject);
        }
    }
}
