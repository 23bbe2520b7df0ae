/*
 * Builds minigames from prefabs loaded through ResourcesManager and keeps at most one alive, since
 * creating a game first destroys the current one. The new instance is parented under
 * minigamesRoot, or under this object when minigamesRoot is unset. The first MonoBehaviour in the
 * instance that implements IMinigame, inactive ones included, becomes the current game.
 */
using System;
using UnityEngine;

public class MinigamesManager : MonoBehaviour
{
    #region Fields

    [SerializeField]
    protected GameObject minigamesRoot;

    private IMinigame currentGame;

    private GameObject currentGameObject;

    #endregion

    #region Properties

    public static MinigamesManager Instance { get; private set; }

    public bool MinigameCreated
    {
        // currentGameObject goes through Unity's null check, so this turns false once that object
        // has been destroyed elsewhere.
        get { return currentGame != null && currentGameObject != null; }
    }

    #endregion

    #region Unity

    protected void Awake()
    {
        // Each Awake overwrites Instance with no duplicate check, so the last manager to awaken is
        // the one reached.
        Instance = this;
    }

    #endregion

    #region Public

    public IMinigame CreateDoublerGame()
    {
        return CreateGame(ResourcesManager.Instance.LoadMinigame("Minigames/DoublerGame"));
    }

    public IMinigame CreateGameBox()
    {
        return CreateGame(ResourcesManager.Instance.LoadMinigame("Minigames/GameBox"));
    }

    public void DestroyGame(IMinigame game)
    {
        if (game == null)
        {
            return;
        }

        // A game that is not the current one is left alone, so a stale reference from an earlier
        // CreateGame call cannot destroy the newer game.
        if (game == currentGame)
        {
            if (currentGameObject != null)
            {
                Destroy(currentGameObject);
            }
            currentGame = null;
            currentGameObject = null;
        }
    }

    #endregion

    #region Privates

    private IMinigame CreateGame(GameObject prefab)
    {
        if (prefab == null)
        {
            throw new InvalidOperationException("The minigame is not in its asset bundle");
        }

        // Destroy takes effect at the end of the frame, so the old and new instances briefly
        // coexist, but the references already point only at the new one.
        DestroyGame(currentGame);

        var parent = minigamesRoot != null ? minigamesRoot : gameObject;
        var instance = NGUITools.AddChild(parent, prefab);

        var game = FindMinigame(instance);
        if (game == null)
        {
            // The partly built instance is removed before throwing. currentGame stays null because
            // the previous game was already destroyed above.
            Destroy(instance);
            throw new InvalidOperationException(string.Format("The minigame {0} has no IMinigame component", prefab.name));
        }

        currentGame = game;
        currentGameObject = instance;

        return game;
    }

    private static IMinigame FindMinigame(GameObject instance)
    {
        // Passing true includes inactive children. The first match in the returned root-first
        // order wins, so a prefab with several IMinigame components uses the topmost one.
        foreach (var behaviour in instance.GetComponentsInChildren<MonoBehaviour>(true))
        {
            var game = behaviour as IMinigame;
            if (game != null)
            {
                return game;
            }
        }
        return null;
    }

    #endregion
}
