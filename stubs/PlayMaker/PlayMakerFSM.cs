// Stand-in for PlayMaker's PlayMakerFSM: the behaviour that runs a HutongGames.PlayMaker.Fsm (started in Start, updated each frame); see Fsm.cs for building its states from code.
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>The behaviour that runs a Fsm: starts it in Start, updates it each frame.</summary>
public class PlayMakerFSM : MonoBehaviour
{
    private Fsm fsm;

    public Fsm Fsm
    {
        get
        {
            if (fsm == null)
            {
                fsm = new Fsm();
            }
            return fsm;
        }
    }

    protected void Start()
    {
        Fsm.Start();
    }

    protected void Update()
    {
        Fsm.Update();
    }
}
