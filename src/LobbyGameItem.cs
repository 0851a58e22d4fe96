/*
 * Drives one lobby game tile. Init decides from the GameInfo whether the game is unlocked and
 * already available locally, and UpdateStatus turns that into lock, grayscale and download-badge
 * visuals. Load builds a progress bar and runs two coroutines that share the www field: one
 * downloads into GameCache and clears www, the other polls www until it is null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LobbyGameItem : MonoBehaviour
{
    public int game_id;
    public int server_game_id;
    [Space(5)]
    public UI2DSprite gameSprite;
    [Space(5)]
    public UI2DSprite loadSprite;
    [Space(5)]
    public bool isBuildin;
    public Transform lockTransform;
    [Space(5)]
    public Transform locker1;
    public Transform locker2;
    public Transform locker3;
   
    
    [HideInInspector]
    public GameInfo info;
    
    private bool isUnlocked;
    private bool isLoaded;
    
    
    private WWW www;
    private GameObject progressObject;
    private UI2DSprite progressBgSprite;
    private UI2DSprite progressSprite;
    private UILabel progressText;

  
    
    public void Init(GameInfo info)
    {
        this.info = info;

        // Built-in games count as loaded without a cache check; with no info, a tile that is not
        // built in is treated as not loaded.
        isLoaded = (isBuildin || (info != null && GameCache.isGameCached(info)));

        // A null info leaves the tile locked.
        isUnlocked = (info != null ? info.unlocked : false);
        if (info != null) info.built_in = isBuildin || info.built_in;
        UpdateStatus();
    }
    
    /// <summary>
    /// Each artifact hides one locker, in the order locker2, locker1, locker3. For example, count 2
    /// hides locker2 and locker1 and leaves locker3 showing.
    /// </summary>
    public void InitArtifactsProgress(int count)
    {
        if (locker2 != null) locker2.gameObject.SetActive(!(count >= 1));
        if (locker1 != null) locker1.gameObject.SetActive(!(count >= 2));
        if (locker3 != null) locker3.gameObject.SetActive(!(count >= 3));
    }


    private void UpdateStatus()
    {
            
        if (loadSprite != null) loadSprite.gameObject.SetActive(isUnlocked && !isLoaded);
        
        if (lockTransform != null)
        {
            lockTransform.gameObject.SetActive(!isUnlocked);
            // This sits inside the lockTransform check, so a tile without a lock keeps its current
            // shader.
            gameSprite.shader = !isUnlocked ? LobbyScreen.current.shaderGrayscale : LobbyScreen.current.shaderNormal;
        }

        if (!isUnlocked)
        {
            // Each call gives a locked tile's lockers a fresh random tilt of up to 8 degrees
            // either way.
            if (locker1 != null) locker1.localEulerAngles = new Vector3(0, 0, Random.Range(-8f, 8f));
            if (locker2 != null) locker2.localEulerAngles = new Vector3(0, 0, Random.Range(-8f, 8f));
            if (locker3 != null) locker3.localEulerAngles = new Vector3(0, 0, Random.Range(-8f, 8f));
        }
    }
    
    public void OnClick()
    {
        if (!isUnlocked)
        {
            DialogManager.ShowDialog(EDialogType.GameIsLockedDialog, 
                new Dictionary<string, object>
            {
                { "game_id", game_id },
            });
            return;
        }
        
        if (isLoaded)
        {
            // This needs a UIScrollView among the parents.
            Game.current.currentGameLobbyScrollPosition = GetComponentInParent<UIScrollView>().transform.localPosition;
            Game.current.LoadGame(info);
        }
        else
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("gameInfo", info);
            data.Add("lobbyItem", this);
            DialogManager.ShowDialog(EDialogType.LoadGameDialog, data);
        }
    }
    
    public void Load()
    {
        // Input stays blocked for the whole download. LoadGame releases it whether the request
        // succeeds or fails.
        Transition.SetLockCollider(true);
        
        CreateProgress();
        
        // Order matters here. StartCoroutine runs LoadGame up to its first yield at once, so www
        // exists before ShowLoadProgress checks it; if reversed, the loop would see null and
        // remove the bar immediately.
        StartCoroutine(LoadGame());
        StartCoroutine(ShowLoadProgress());
    }
    
    private IEnumerator LoadGame()
    {
        www = new WWW(info.loadUrl);
        yield return www;
        // Only a successful download is written to the cache. On error, the warning is just
        // logged.
        if (www.error == null)
        {
            GameCache.SaveGame(info, www.bytes);
        }
        else
        {
            Debug.LogWarning("LOAD ERROR = " + www.error);
        }
        www.Dispose();
        // Clearing www ends the polling loop in ShowLoadProgress.
        www = null;
        Transition.SetLockCollider(false);
        
        loadSprite.gameObject.SetActive(false);
    }
    
    private IEnumerator ShowLoadProgress()
    {
        while (www != null)
        {
            if (progressSprite != null) progressSprite.fillAmount = www.progress;
            // The percent format multiplies by 100 and rounds, so 0.456 shows as 46%.
            if (progressText != null) progressText.text = string.Format("{0:0%}", www.progress);
            yield return new WaitForSeconds(0.1f);
        }
        
        Destroy(progressObject);
        
        // Set only when the download reached the cache, so after a failure the next tap offers the
        // download again.
        isLoaded = GameCache.isGameCached(info);
    }
    
    private void CreateProgress()
    {
        progressBgSprite = NGUITools.AddChild<UI2DSprite>(gameObject);
        progressObject = progressBgSprite.gameObject;
        // The bar sits 200 units below the tile. Its background is sliced with 10-unit side
        // borders, so it stretches to 240 by 52.
        progressObject.transform.localPosition = new Vector3(0, -200, 0);
        progressBgSprite.type = UIBasicSprite.Type.Sliced;
        progressBgSprite.width = 240;
        progressBgSprite.height = 52;
        progressBgSprite.border = new Vector4(10, 0, 10, 0);
        progressBgSprite.sprite2D = LobbyScreen.current.progressBgSprite;
        
        progressSprite = NGUITools.AddChild<UI2DSprite>(progressBgSprite.gameObject);
        progressSprite.sprite2D = LobbyScreen.current.progressSprite;
        progressSprite.type = UIBasicSprite.Type.Filled;
        progressSprite.width = 229;
        progressSprite.height = 52;
        progressSprite.fillDirection = UIBasicSprite.FillDirection.Horizontal;
        progressSprite.fillAmount = 0;
        progressSprite.depth = progressBgSprite.depth + 1;
        
        progressText = NGUITools.AddChild<UILabel>(progressSprite.gameObject);
        progressText.trueTypeFont = Game.current.defaultFont;
        progressText.fontSize = 36;
        progressText.text = "0%";
        progressText.depth = progressSprite.depth + 1;

        loadSprite.gameObject.SetActive(false);
    }
}
