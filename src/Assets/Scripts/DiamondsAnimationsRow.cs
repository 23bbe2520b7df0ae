/*
 * Serializable row that groups an array of DiamondsAnimation components.
 */
using System;

[Serializable]
public class DiamondsAnimationsRow
{
    #region Fields

    public DiamondsAnimation[] cardsAnimations;

    #endregion
}
