// Stand-in for PlayMaker's variables FsmInt, FsmBool and FsmGameObject (HutongGames.PlayMaker): a value an action reads or sets; actions given the same instance share it (as PlayMaker's named FSM variables).
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class FsmInt
    {
        public int Value { get; set; }
    }

    public class FsmBool
    {
        public bool Value { get; set; }
    }

    public class FsmGameObject
    {
        public GameObject Value { get; set; }
    }
}
