using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Theory]
    [InlineData(0, true, MenuManager.MenuStates.LOADING)]
    [InlineData(5, false, MenuManager.MenuStates.CHARACTERSELECTION)]
    public void MainMenuPlayOpensLoadingOrCharacterSelectionByLevelsPlayed(int levelsPlayed, bool tutorial, MenuManager.MenuStates opened)
    {
        PreferenceManager.setLevelsPlayed(levelsPlayed);
        Host.LoadScene("Menu");
        Host.Frame();
        Find<MainMenuController>().OnPlay();
        Assert.Equal(opened, MenuManager.Instance.currentState);
        Assert.Equal(tutorial, GameConstants.isTutorialMode);
    }
}
