/*
 * Builds the game logic for the configured mechanic, publishes it to GameContext and wires the
 * shared controllers to it. The static references of GameStateFsmAction are resolved only on the
 * first entry, from the FSM game objects and the popup and minigame singletons. Later entries
 * reuse those references but still create a fresh game logic. If the next game mode is free spin,
 * the reels and background switch to free-spin mode before the state finishes.
 */
using HutongGames.PlayMaker;
using UnityEngine;

[ActionCategory("Multi slot")]
public class Initialize : GameStateFsmAction
{
    public FsmGameObject slotsControllerGameObject;
    public FsmGameObject uiBridgeGameObject;
    public FsmGameObject winVisualiserGameObject;
    public FsmInt gameMechanic;
	private static bool initialized;

    protected GameLogicWrapper CreateGameLogic()
    {
		// Values 0, 1 and 2 select the three listed mechanics. A null variable or any other value
		// falls back to glMythicMaiden.
		if (gameMechanic != null)
		{
			switch (gameMechanic.Value)
			{
				case 0:
					return new GameLogicWrapper(global::GameLogic.GameLogicList.glMythicMaiden);
				case 1:
					return new GameLogicWrapper(global::GameLogic.GameLogicList.glAngler);
				case 2:
					return new GameLogicWrapper(global::GameLogic.GameLogicList.glStarburst);
			}
		}
        return new GameLogicWrapper(global::GameLogic.GameLogicList.glMythicMaiden);
   }

    private void InitializeControllers(GameLogicWrapper gameLogic)
    {
		betController.Initialize(gameLogic.Bet);
		diamondsController.Initialize(gameLogic.Diamonds);
		coinsController.Initialize(gameLogic.Coins);
        var columns = gameLogic.GetRoller();
        slotsController.Initialize(columns);
    }

    private void SetFreeSpins(bool freeSpin)
    {
        // Only turns free-spin mode on. A false flag leaves the current mode unchanged.
        if (freeSpin)
        {
            slotsController.SetFreeSpinMode(true);
            background.SetFreeSpinMode(true);
        }
    }

    public override void OnEnter()
	{
		base.OnEnter ();
		// Has to run before InitializeControllers, which uses the static controllers filled here.
		InitializeData();
		var gameLogic = CreateGameLogic ();
		// Set here so that actions reading GameContext, such as ShowCoinsAnimation, see this
		// logic.
		GameContext.GameLogic = gameLogic;
		InitializeControllers (gameLogic);
        SetFreeSpins(gameLogic.NextGameMode == global::GameLogic.GameState.gsFreespin);
		FinishState ();
	}

	protected void InitializeData()
	{
		// initialized is static, so this guard is shared by every Initialize action.
		if (!initialized)
		{
			initialized = true;
            UIBridge gameInterface = GetComponentFromFSM<UIBridge> (uiBridgeGameObject);
			
			game = gameInterface;
			coinsController = gameInterface.coinsController;
			betController = gameInterface.betController;
			diamondsController = gameInterface.diamondsController;
			spinButtonController = gameInterface.spinButtonController;
		    background = gameInterface.background;

            PopupsManager popupsManager = PopupsManager.Instance;

			ratePopup = popupsManager.ratePopup;
			spinLeftPopup = popupsManager.spinLeftPopup;
			winPopup = popupsManager.winPopup;
			advertisementController = popupsManager.AdvertisementController;

		    slotsController = GetComponentFromFSM<SlotsController>(slotsControllerGameObject);

            winVisualiser = GetComponentFromFSM<WinVisualiser>(winVisualiserGameObject);
		    // Depends on diamondsController, which is assigned above.
		    winVisualiser.Initialize(diamondsController);

			minigamesManager = MinigamesManager.Instance;
		}
    }

    /// <summary>
    /// Returns null when the FSM variable holds no object or the object has no such component.
    /// </summary>
    private TComponent GetComponentFromFSM<TComponent>(FsmGameObject fsmGameObject) where TComponent : Component
    {
        TComponent component = null;
        if (fsmGameObject.Value != null)
        {
            component = fsmGameObject.Value.GetComponent<TComponent>();
        }
        return component;
    }
}
