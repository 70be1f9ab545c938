/*
 * Level-won screen. Enabling it zeroes both counters, setGameOver counts the score text up to 1
 * and the coins up to the given amount, and Continue tells GamePlayManager to complete the current
 * level.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine;
public class UiWinLevelScreen : UiScreen {
    public UiTextCountToValue textScoreValue;
    public UiTextCountToValue textCoinValue;

    protected override void SecondOnEnable()
    {
        textScoreValue.resetText();
        textCoinValue.resetText();
    }

    public void setGameOver(int coins)
    {
        textScoreValue.setValue(1);
        textCoinValue.setValue(coins);
    }

    public void Continue()
    {
        Singleton<GamePlayManager>.Instance.completeCurrentLevel();
    }
    
}
