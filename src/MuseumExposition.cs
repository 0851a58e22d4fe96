/*
 * Loads a numbered museum pack asset bundle from streaming assets, instantiates its first asset
 * under this object and shows artifacts according to player progress. LoadGame releases the
 * previous pack through Reset, then runs Load, which builds a platform URL, downloads it with WWW
 * and passes the pack's MuseumGamePack to InitGamePack.
 */
using System.IO;
using System.Collections;
using UnityEngine;

public class MuseumExposition : MonoBehaviour
{
    private AssetBundle bundle;
    private GameObject inst;

    public MuseumExposition()
    {
    }

    /// <summary>
    /// Unloads the bundle with its loaded objects, destroys the spawned pack, then frees assets
    /// that are no longer referenced.
    /// </summary>
    private void Reset()
    {
        if (bundle != null)
            bundle.Unload(true);

        if (inst != null)
            DestroyImmediate(inst);

        Resources.UnloadUnusedAssets();
    }

    private void OnDestroy()
    {
        Reset();
    }

    public void LoadGame(int id)
    {
        Reset();

        StartCoroutine(Load(id));
    }

    private IEnumerator Load(int id)
    {
        string path = (!UnityEngine.Application.isEditor && UnityEngine.Application.platform != RuntimePlatform.WindowsPlayer) ? string.Empty : "file://";
        path += Path.Combine(UnityEngine.Application.streamingAssetsPath, "Museum/museum_pack_" + id);

        if (!Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer)
        {
            path = Path.Combine(UnityEngine.Application.streamingAssetsPath, "Museum/museum_pack_" + id);
            if (!path.Contains("file://"))
            {
                path = "file://" + path;
            }
        }

        WWW www = new WWW(path);

        yield return www;

        if (www.error == null)
        {
            bundle = www.assetBundle;

            // Instantiates the first asset name the bundle lists and places it at the parent's
            // origin at unit scale.
            GameObject go = bundle.LoadAsset<GameObject>(bundle.GetAllAssetNames()[0]);
            inst = Object.Instantiate<GameObject>(go);
            inst.transform.SetParent(transform);
            inst.transform.localPosition = Vector3.zero;
            inst.transform.localScale = UnityEngine.Vector3.one;

            MuseumGamePack mgp = inst.GetComponent<MuseumGamePack>();
            InitGamePack(mgp, id);
        }
        else
        {
            Debug.LogWarning(www.error);
        }

        www.Dispose();

        yield return 0;
    }

    private void InitGamePack(MuseumGamePack mgp, int id)
    {
        mgp.artifact1.gameObject.SetActive(false);
        mgp.artifact2.gameObject.SetActive(false);
        mgp.artifact3.gameObject.SetActive(false);
        mgp.artifact4.gameObject.SetActive(false);

        // Packs up to the last opened game show all artifacts, the next pack shows a count from
        // artefacts_level % 4, and later packs show none.
        if (id <= Player.current.lastOpenedGame)
        {
            mgp.artifact1.gameObject.SetActive(true);
            mgp.artifact2.gameObject.SetActive(true);
            mgp.artifact3.gameObject.SetActive(true);
            mgp.artifact4.gameObject.SetActive(true);
        }
        else if(id == Player.current.lastOpenedGame + 1)
        {
            int artifacts = Player.current.artefacts_level % 4;

            // Each check compares before decrementing, so artefacts_level 6 gives a count of 2 and
            // shows artifact1 and artifact2.
            if(artifacts-- > 0)
            {
                mgp.artifact1.gameObject.SetActive(true);
            }
            if (artifacts-- > 0)
            {
                mgp.artifact2.gameObject.SetActive(true);
            }
            if (artifacts-- > 0)
            {
                mgp.artifact3.gameObject.SetActive(true);
            }
            if (artifacts-- > 0)
            {
                mgp.artifact4.gameObject.SetActive(true);
            }
        }
    }
}
