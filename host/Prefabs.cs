// The prefabs whose contents the scripts read: the colours of charges, batteries and balloons, and the
// colliders of what the player taps. Every other prefab is a blank placeholder.
using UnityEngine;

public static class Prefabs
{
    static void Define<T>(string path, System.Action<T> set) where T : Component
    {
        Engine.RegisterPrefab(path, go =>
        {
            T script = go.AddComponent<T>();
            set(script);
            go.AddComponent<BoxCollider2D>();
        });
    }

    static void Tappable(string path)
    {
        Engine.RegisterPrefab(path, go => go.AddComponent<BoxCollider2D>());
    }

    public static void Register()
    {
        Engine.RegisterPrefab("Prefabs/Charge/charge_red_2", go => go.AddComponent<Charge>().m_color = 1);
        Engine.RegisterPrefab("Prefabs/Charge/charge_blue_2", go => go.AddComponent<Charge>().m_color = 2);
        Define<Battery>("Prefabs/Battery/battery_red_2", b => b.m_color = 1);
        Define<Battery>("Prefabs/Battery/battery_blue_2", b => b.m_color = 2);
        Define<Battery>("Prefabs/Battery/battery_prop", b => b.m_color = 3);
        Tappable("Prefabs/Collectable/collectable_memento");

        // the level tutorials' cards, closed by tapping OK below the grid's centre
        foreach (string card in new[] { "tut_insulator", "tut_battery_volts", "tut_conductor_single", "tut_semiconductor", "tut_lone_charge", "tut_cage" })
        {
            Engine.RegisterPrefab("Prefabs/Tutorial/Levels/" + card, go =>
            {
                GameObject ok = new GameObject("tut_btn_ok");
                ok.transform.SetParent(go.transform);
                ok.transform.localPosition = new Vector3(0f, -4f, -2f);
                ok.AddComponent<BoxCollider2D>();
            });
        }

        // the tutorials' hand pointer is shown once the card is closed, the region boxes by the taps
        Engine.RegisterPrefab("Prefabs/Tutorial/Prequel/tut_hand_pointer", go => go.AddComponent<SpriteRenderer>().enabled = false);
        Engine.RegisterPrefab("Prefabs/Tutorial/Prequel/tut_region_box_ver", go => go.SetActive(false));
        Engine.RegisterPrefab("Prefabs/Tutorial/Prequel/tut_region_box_hor", go => go.SetActive(false));

        // three balloons float up after a win: blue, red and green
        Engine.RegisterPrefab("Prefabs/Balloons/BalloonCreator", go =>
        {
            string[] names = { "balloon_blue", "balloon_red", "balloon_green" };
            for (int i = 0; i < names.Length; i++)
            {
                GameObject balloon = new GameObject(names[i]);
                balloon.transform.SetParent(go.transform);
                balloon.transform.localPosition = new Vector3(-4f + 4f * i, 0f, -3f);
                balloon.AddComponent<Balloon>().m_color = 2 + i;
                balloon.AddComponent<BoxCollider2D>();
            }
        });

        // the level editor's objects: each one is selected by tapping it
        Define<ChargeEditor>("PrefabsEditor/charge_red", c => c.m_color = 1);
        Define<ChargeEditor>("PrefabsEditor/charge_blue", c => c.m_color = 2);
        Define<Battery>("PrefabsEditor/battery_red", b => b.m_color = 1);
        Define<Battery>("PrefabsEditor/battery_blue", b => b.m_color = 2);
        Define<Battery>("PrefabsEditor/battery_prop", b => b.m_color = 3);
        foreach (string name in new[] { "node", "node_empty", "bulb", "blocker2", "blocker4", "collectable", "cage", "cage_only", "button",
                                        "lone_static", "lone_vary", "insulator_static", "insulator_vary", "conductor_single",
                                        "conductor_filler", "conductor_translator", "conductor_face",
                                        "semi_single", "semi_filler", "semi_translator", "semi_body" })
        {
            Tappable("PrefabsEditor/" + name);
        }
        // the bender's line runs from the conductor through the bend to the target
        Engine.RegisterPrefab("PrefabsEditor/conductor_bender", go =>
        {
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<LineRenderer>().SetVertexCount(3);
        });
    }
}
