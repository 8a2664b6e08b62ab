/*
 * Wraps Resources.Load and Resources.LoadAll with fixed folder paths under a Resources folder, so
 * callers pass only an id or name. Resources.Load returns null when nothing exists at the path,
 * and these wrappers pass that null straight back, except LoadDataConfig, which also logs it.
 */
using UnityEngine;

public class ResManager : Singleton<ResManager>
{
    public GameObject LoadLv(int lv)
    {
        return Resources.Load<GameObject>("Game/LV/Lv_" + lv);
    }

    public GameObject LoadCourt(int index)
    {
        return Resources.Load<GameObject>("Game/Court/Court_" + index);
    }

    public GameObject LoadPlant(int index)
    {
        // No separator is added before the index, so index 3 loads "Fruit/Fort3".
        return Resources.Load<GameObject>("Fruit/Fort" + index);
    }

    public GameObject LoadEnemyCreate()
    {
        return Resources.Load<GameObject>("EnemyCreate");
    }

    public GameObject LoadPlayerSkin(int index)
    {
        return Resources.Load<GameObject>("PlayerSkin/PlayerSkin_" + index);
    }

    /// <summary>
    /// This looks under "Prefabs/PlayerSkin/", while LoadPlayerSkin uses "PlayerSkin/PlayerSkin_"
    /// with an id.
    /// </summary>
    public GameObject LoadSkin(string name)
    {
        return Resources.Load<GameObject>("Prefabs/PlayerSkin/" + name);
    }

    public GameObject LoadSkinUIItem(string name)
    {
        return Resources.Load<GameObject>("UI/" + name);
    }

    /// <summary>
    /// LoadImg and LoadSprits build the same "UI/" path.
    /// </summary>
    public Sprite LoadImg(string name)
    {
        return Resources.Load<Sprite>("UI/" + name);
    }

    public Sprite LoadSkinBgImg(int id)
    {
        return Resources.Load<Sprite>("UI/Skin/pf_" + id);
    }

    public Material LoadQiuKuangMaterial(int id)
    {
        return Resources.Load<Material>("Material/QiuKuang_" + id);
    }

    public Material LoadGoldMaterial()
    {
        return Resources.Load<Material>("Material/JinShu");
    }

    public Material LoadPlaneMateril(int id)
    {
        // This path starts with "Materials/", while the other material loaders use "Material/".
        return Resources.Load<Material>("Materials/plane" + id);
    }

    public Sprite LoadSprits(string name)
    {
        return Resources.Load<Sprite>("UI/" + name);
    }

    public Sprite LoadSignSprits(int id)
    {
        return Resources.Load<Sprite>("UI/sign_" + id);
    }

    public Sprite[] LoadPlayerSprits()
    {
        return Resources.LoadAll<Sprite>("UI/YLZJ_Players");
    }

    public Sprite LoadPlantSprits(int id)
    {
        // The id wraps modulo 20 into the array that LoadAll returns, so id 23 selects index 3.
        // The whole folder is loaded again on every call.
        id %= 20;
        return Resources.LoadAll<Sprite>("UI/PlantTJ")[id];
    }

    public Sprite[] LoadSkinSprits()
    {
        return Resources.LoadAll<Sprite>("UI/SkinTj");
    }

    public Sprite[] LoadPackSprits()
    {
        return Resources.LoadAll<Sprite>("UI/YLZJ_Packs");
    }

    /// <summary>
    /// Returns the raw bytes of a TextAsset. When the asset is missing, both error messages are
    /// logged and null is returned.
    /// </summary>
    public byte[] LoadDataConfig(string path)
    {
        byte[] bytes = null;
        TextAsset textAsset = Resources.Load<TextAsset>(path);
        if (textAsset != null)
        {
            bytes = textAsset.bytes;
        }
        else
        {
            Debug.LogError("Cannot find data config, path: " + path);
        }
        if (bytes != null)
        {
            return bytes;
        }
        Debug.LogError("Cannot find data in path: " + path);
        return null;
    }

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }
}
