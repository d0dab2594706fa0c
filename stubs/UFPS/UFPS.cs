// Stand-in for UFPS, the first-person player kit: the player's event handler (activities, values,
// messages bound by name to registered targets), its input and weapon switching, its inventory of
// loaded and spare rounds, its damage handler, and the weapon, bullet and touch-look components.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>An activity that registered targets hear of through OnStart_Name and OnStop_Name.</summary>
public class vp_Activity
{
    internal readonly List<KeyValuePair<object, MethodInfo>> starts = new List<KeyValuePair<object, MethodInfo>>();
    internal readonly List<KeyValuePair<object, MethodInfo>> stops = new List<KeyValuePair<object, MethodInfo>>();

    public object Argument;
    public bool Active;

    public bool TryStart(bool startIfActive = false)
    {
        if (Active && !startIfActive)
            return false;
        Active = true;
        vp_FPPlayerEventHandler.Invoke(starts, null);
        return true;
    }

    public bool TryStop(bool stopIfInactive = false)
    {
        if (!Active && !stopIfInactive)
            return false;
        Active = false;
        vp_FPPlayerEventHandler.Invoke(stops, null);
        return true;
    }
}

public class vp_Value<T>
{
    readonly Func<T> m_Get;
    public vp_Value(Func<T> get) { m_Get = get; }
    public T Get() { return m_Get(); }
}

/// <summary>A message that registered targets hear of through OnMessage_Name(argument).</summary>
public class vp_Message<T>
{
    internal readonly List<KeyValuePair<object, MethodInfo>> receivers = new List<KeyValuePair<object, MethodInfo>>();
    public void Send(T argument) { vp_FPPlayerEventHandler.Invoke(receivers, argument); }
}

public class vp_DamageInfo
{
}

/// <summary>The local player's events. Weapon index n is the n-th weapon under the player
/// (a vp_FPWeaponShooter), 0 when none is wielded; the player's input buttons Attack, Zoom and
/// SetNextWeapon are read here.</summary>
public class vp_FPPlayerEventHandler : MonoBehaviour
{
    internal static vp_FPPlayerEventHandler local;

    public vp_Activity SetWeapon = new vp_Activity();
    public vp_Activity Zoom = new vp_Activity();
    public vp_Activity Attack = new vp_Activity();
    public vp_Message<vp_DamageInfo> HUDDamageFlash = new vp_Message<vp_DamageInfo>();
    public vp_Value<int> CurrentWeaponIndex;
    public vp_Value<int> CurrentWeaponAmmoCount;
    public vp_Value<int> CurrentWeaponClipCount;

    int m_Index;

    public vp_FPPlayerEventHandler()
    {
        CurrentWeaponIndex = new vp_Value<int>(() => m_Index);
        CurrentWeaponAmmoCount = new vp_Value<int>(() => Bank() == null ? 0 : Bank().count);
        CurrentWeaponClipCount = new vp_Value<int>(() => Bank() == null ? 0 : Inventory.GetUnitCount(Bank().type.Unit));
    }

    vp_PlayerInventory Inventory { get { return GetComponent<vp_PlayerInventory>(); } }
    vp_PlayerInventory.UnitBank Bank() { return m_Index > 0 ? Inventory.GetBank(m_Index - 1) : null; }

    void Awake()
    {
        local = this;
    }

    public void Register(object target) { Bind(target, true); }
    public void Unregister(object target) { Bind(target, false); }

    void Bind(object target, bool add)
    {
        Hook(SetWeapon.starts, target, "OnStart_SetWeapon", add);
        Hook(SetWeapon.stops, target, "OnStop_SetWeapon", add);
        Hook(Zoom.starts, target, "OnStart_Zoom", add);
        Hook(Zoom.stops, target, "OnStop_Zoom", add);
        Hook(Attack.starts, target, "OnStart_Attack", add);
        Hook(Attack.stops, target, "OnStop_Attack", add);
        Hook(HUDDamageFlash.receivers, target, "OnMessage_HUDDamageFlash", add);
    }

    static void Hook(List<KeyValuePair<object, MethodInfo>> list, object target, string method, bool add)
    {
        list.RemoveAll(p => ReferenceEquals(p.Key, target));
        MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (add && m != null)
            list.Add(new KeyValuePair<object, MethodInfo>(target, m));
    }

    internal static void Invoke(List<KeyValuePair<object, MethodInfo>> list, object argument)
    {
        foreach (KeyValuePair<object, MethodInfo> p in list.ToArray())
            p.Value.Invoke(p.Key, p.Value.GetParameters().Length == 0 ? null : new object[] { argument });
    }

    /// <summary>Wields the weapon of that index, showing its object alone.</summary>
    void Wield(int index)
    {
        m_Index = index;
        vp_FPWeaponShooter[] weapons = GetComponentsInChildren<vp_FPWeaponShooter>(true);
        for (int i = 0; i < weapons.Length; i++)
            weapons[i].gameObject.SetActive(i == index - 1);
        SetWeapon.Argument = index;
        SetWeapon.TryStart(true);
        SetWeapon.TryStop(true);
    }

    /// <summary>Wields the next weapon the inventory holds, after the last one the first.</summary>
    public void SetNextWeapon()
    {
        int next = 0, first = 0;
        foreach (vp_PlayerInventory.UnitBank bank in Inventory.banks)
        {
            int index = bank.id + 1;
            if (first == 0 || index < first)
                first = index;
            if (index > m_Index && (next == 0 || index < next))
                next = index;
        }
        if (next == 0)
            next = first;
        if (next > 0)
            Wield(next);
    }

    /// <summary>When the wielded weapon is ready, spends a loaded round of it (reloading from the
    /// spare ones first when it is empty) and fires it.</summary>
    bool Fire()
    {
        vp_PlayerInventory.UnitBank bank = Bank();
        if (bank == null)
            return false;
        vp_FPWeaponShooter shooter = GetComponentsInChildren<vp_FPWeaponShooter>(true)[m_Index - 1];
        if (!shooter.Ready())
            return false;
        if (bank.count == 0)
            Inventory.Reload(bank);
        if (bank.count == 0)
            return false;
        bank.count--;
        shooter.Fire(transform.rotation);
        Attack.TryStart(true);
        Attack.TryStop(true);
        return true;
    }

    void Update()
    {
        if (m_Index == 0 && Inventory.banks.Count > 0)
            SetNextWeapon();
        if (vp_Input.GetButtonDown("SetNextWeapon"))
            SetNextWeapon();
        if (vp_Input.GetButtonDown("Zoom"))
        {
            if (Zoom.Active)
                Zoom.TryStop();
            else
                Zoom.TryStart();
        }
        if (vp_Input.GetButtonDown("Attack"))
            Fire();
    }
}

public class vp_UnitType : UnityEngine.Object
{
}

public class vp_UnitBankType : UnityEngine.Object
{
    public int Capacity;
    /// <summary>The rounds it loads.</summary>
    public vp_UnitType Unit;
}

/// <summary>Weapons (unit banks with their loaded rounds) and spare rounds per unit type.</summary>
public class vp_PlayerInventory : MonoBehaviour
{
    internal class UnitBank
    {
        public vp_UnitBankType type;
        public int id;
        public int count;
    }

    internal readonly List<UnitBank> banks = new List<UnitBank>();
    readonly Dictionary<vp_UnitType, int> m_Units = new Dictionary<vp_UnitType, int>();

    public bool TryGiveUnitBank(vp_UnitBankType type, int unitsLoaded, int id)
    {
        if (GetBank(id) != null)
            return false;
        UnitBank bank = new UnitBank();
        bank.type = type;
        bank.id = id;
        bank.count = Mathf.Clamp(unitsLoaded, 0, type.Capacity);
        banks.Add(bank);
        return true;
    }

    public bool TryGiveUnits(vp_UnitType type, int amount)
    {
        m_Units[type] = GetUnitCount(type) + amount;
        return true;
    }

    internal int GetUnitCount(vp_UnitType type)
    {
        int n;
        return type != null && m_Units.TryGetValue(type, out n) ? n : 0;
    }

    internal UnitBank GetBank(int id) { return banks.Find(b => b.id == id); }

    internal void Reload(UnitBank bank)
    {
        int moved = Mathf.Min(bank.type.Capacity - bank.count, GetUnitCount(bank.type.Unit));
        bank.count += moved;
        m_Units[bank.type.Unit] = GetUnitCount(bank.type.Unit) - moved;
    }
}

public class vp_FPPlayerDamageHandler : MonoBehaviour
{
    public float MaxHealth = 10f;
    public float CurrentHealth = 10f;

    /// <summary>Lowers health; at 0 the player gets Die, then the HUD its flash.</summary>
    public void Damage(float damage)
    {
        if (CurrentHealth <= 0)
            return;
        CurrentHealth = Mathf.Max(0, CurrentHealth - damage);
        if (CurrentHealth <= 0)
            SendMessage("Die", SendMessageOptions.DontRequireReceiver);
        vp_FPPlayerEventHandler handler = GetComponent<vp_FPPlayerEventHandler>();
        if (handler != null)
            handler.HUDDamageFlash.Send(new vp_DamageInfo());
    }
}

public static class vp_Input
{
    public static bool GetButtonDown(string button) { return Input.GetButtonDown(button); }
}

public static class vp_LocalPlayer
{
    public static void SetNextWeapon()
    {
        if (vp_FPPlayerEventHandler.local)
            vp_FPPlayerEventHandler.local.SetNextWeapon();
    }
}

public class vp_UITouchLook : MonoBehaviour
{
    public Vector2 RotationSensitivity = new Vector2(1, 1);
}

public class vp_NGUIManager : MonoBehaviour
{
    public bool SimulateTouchWithMouse;
}

public static class vp_Utility
{
    public static bool LockCursor { get; set; }

    public static UnityEngine.Object Instantiate(UnityEngine.Object original, Vector3 position, Quaternion rotation)
    {
        return UnityEngine.Object.Instantiate(original, position, rotation);
    }
}

/// <summary>A weapon: it fires its projectile no sooner than ProjectileFiringRate seconds after
/// its last shot.</summary>
public class vp_FPWeaponShooter : MonoBehaviour
{
    public GameObject ProjectilePrefab;
    public float ProjectileFiringRate = 0.3f;
    public float ProjectileTapFiringRate = 0.1f;

    double m_LastShot = double.NegativeInfinity;

    internal bool Ready() { return Time.timeAsDouble - m_LastShot >= ProjectileFiringRate - 1e-4; }

    /// <summary>The projectile leaves the weapon facing the given way.</summary>
    internal void Fire(Quaternion facing)
    {
        m_LastShot = Time.timeAsDouble;
        Instantiate(ProjectilePrefab, transform.position, facing);
    }
}

/// <summary>A bullet: at once it hits the first collider straight ahead, which hears
/// Damage(Damage) and OnShoot, and is gone.</summary>
public class vp_FXBullet : MonoBehaviour
{
    public float Damage = 1f;

    void Awake()
    {
        RaycastHit hit;
        if (Physics.Raycast(transform.position, transform.forward, out hit))
        {
            hit.collider.SendMessage("Damage", Damage, SendMessageOptions.DontRequireReceiver);
            hit.collider.SendMessage("OnShoot", SendMessageOptions.DontRequireReceiver);
        }
        Destroy(gameObject);
    }
}
