/*
 * Drives a fresh game through its title screen and checks that pressing start swaps the top menu
 * for the play menu and opens the tutorial popup with its first localized message.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FreshSaveShowsTitleAndStartLeadsToPlayWithTutorial()
    {
        using (var game = new Game())
        {
            Assert.True(game.Active("PopupMenu/1_Top"));
            Assert.False(game.Active("PopupMenu/2_Play"));

            game.Click("PopupMenu/1_Top/Btn_Start");
            // The checks below run only after two frames have been advanced past the click.
            game.Frames(2);

            Assert.True(game.Active("PopupMenu/2_Play"));
            Assert.False(game.Active("PopupMenu/1_Top"));
            Assert.True(game.Active("PopupMenu/0_Common/Popup_Tutorial"));
            Assert.Equal(LocalizationManager.Get("TUTORIAL_MES_0"), game.Text("PopupMenu/0_Common/Popup_Tutorial/Label_Body"));
        }
    }
}
