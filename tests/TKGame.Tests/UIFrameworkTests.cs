/*
 * Drives the menu scene's UI manager through tests of opening a message box, the push and pop
 * screen stack, and restoring open screens after a scene reload, plus one test of the localization
 * table's language columns. A screen counts as open only when its GameObject is active and
 * GameDataCenter.CurUIState marks it true, so each test checks both views.
 */
using System.IO;
using TKData;
using UnityEngine;
using Xunit;

namespace TKGame.Tests
{
    /// <summary>
    /// Screens opened, messaged and stacked through GameUIControlManager in the menu scene.
    /// </summary>
    public class UIFrameworkTests
    {
        /// <summary>
        /// Starts the game, loads the menu scene, then selects English before handing back the
        /// manager singleton.
        /// </summary>
        static GameUIControlManager StartMenu()
        {
            TestGame.Start();
            StandInDriver.LoadScene("GameStartMenu");
            Singleton<TKLocalization>.Instance.SetLanguage("en");
            return Singleton<GameUIControlManager>.Instance;
        }

        /// <summary>
        /// Indexing CurUIState with a name never recorded throws rather than returning false, so
        /// callers only ask about screens already shown or pushed.
        /// </summary>
        static bool IsOpen(GameUIControlManager ui, UIControlName name)
        {
            return ui.GetUIControl<GameUIControlBase>(name).gameObject.activeInHierarchy
                && Singleton<GameDataCenter>.Instance.CurUIState[name.ToString()];
        }

        [Fact]
        public void MessageBoxShowsTheTextSentThroughProcessMsgAndItsButtonClosesIt()
        {
            GameUIControlManager ui = StartMenu();
            ui.ShowUI(UIControlName.UI_MessageBox);
            ui.ProcessMsg((int)UIControlName.UI_MessageBox, 0, "Connect closed.");

            MessageBoxControl box = ui.GetControl<MessageBoxControl>();
            Assert.Same(Object.FindObjectOfType<UIRoot>().transform, box.transform.parent);
            Assert.Equal("Connection closed.", QuickTool.FindChildRecursively(box.transform, "Label_Message").GetComponent<UILabel>().text);
            Assert.True(IsOpen(ui, UIControlName.UI_MessageBox));

            // Sending OnClick through SendMessage stands in for a press of the Return button.
            QuickTool.FindChildRecursively(box.transform, "Btn_Return").SendMessage("OnClick");
            Assert.False(IsOpen(ui, UIControlName.UI_MessageBox));
        }

        [Fact]
        public void QuotedCellsOfTheLocalizationTableKeepTheirLanguageColumns()
        {
            TestGame.Start();
            // The tables are written under ProjectFolder so that the following SetLanguage calls
            // read these files.
            StandInDriver.ProjectFolder = StandInDriver.PersistentDataPath;
            string data = Path.Combine(StandInDriver.ProjectFolder, "Resources", "Data");
            Directory.CreateDirectory(data);
            // The quoted cell "Bye,, then" keeps its commas, so the bye row still splits into
            // exactly three columns: bye, Bye,, then, and Tschuess.
            File.WriteAllText(Path.Combine(data, "TankLocalization.txt"), "key,en,de\nhi,\"Hello\",Hallo\nbye,\"Bye,, then\",Tschuess\n");
            // This table holds only its header, so every key looked up below comes from
            // TankLocalization.txt.
            File.WriteAllText(Path.Combine(data, "TankUILocalization.txt"), "key,en,de\n");

            TKLocalization.Instance.SetLanguage("en");
            Assert.Equal("Hello", TKLocalization.Localize("hi"));
            Assert.Equal("Bye,, then", TKLocalization.Localize("bye"));
            TKLocalization.Instance.SetLanguage("de");
            Assert.Equal("Hallo", TKLocalization.Localize("hi"));
            Assert.Equal("Tschuess", TKLocalization.Localize("bye"));
        }

        [Fact]
        public void PushHidesTheScreenBelowAndPopShowsItAgain()
        {
            GameUIControlManager ui = StartMenu();
            // Pushing Announcement over Loading hides Loading; each pop reveals the screen beneath
            // it.
            ui.PushUI(UIControlName.UI_Loading);
            ui.PushUI(UIControlName.UI_Announcement);
            Assert.False(IsOpen(ui, UIControlName.UI_Loading));
            Assert.True(IsOpen(ui, UIControlName.UI_Announcement));

            ui.PopUI();
            Assert.True(IsOpen(ui, UIControlName.UI_Loading));
            Assert.False(IsOpen(ui, UIControlName.UI_Announcement));
            // With nothing left below, popping Loading leaves no screen open.
            ui.PopUI();
            Assert.False(IsOpen(ui, UIControlName.UI_Loading));
        }

        [Fact]
        public void ShowActiveUIReopensAfterASceneLoadTheScreensThatWereOpen()
        {
            GameUIControlManager ui = StartMenu();
            GameDataCenter data = Singleton<GameDataCenter>.Instance;
            // Clearing first means only the two screens shown here carry over.
            data.CurUIState.Clear();
            ui.ShowUI(UIControlName.UI_MessageBox);
            ui.ShowUI(UIControlName.UI_Announcement);
            // Announcement stays in the dictionary as false, so the restore must skip it.
            ui.HideUI(UIControlName.UI_Announcement);

            // As LoadingSceneHelper does: the states are put aside before the scene goes, and
            // brought back after the next one is loaded.
            data.PreUIState = data.CurUIState;
            // A fresh dictionary keeps the scene load from writing into the states put aside.
            data.CurUIState = new System.Collections.Generic.Dictionary<string, bool>();
            StandInDriver.LoadScene("GameStartMenu");
            Assert.Null(ui.GetControl<MessageBoxControl>());
            data.CurUIState = data.PreUIState;
            // Only entries marked true are reopened, and the box is parented under the new UIRoot.
            ui.ShowActiveUI();

            Assert.True(IsOpen(ui, UIControlName.UI_MessageBox));
            Assert.Same(Object.FindObjectOfType<UIRoot>().transform, ui.GetControl<MessageBoxControl>().transform.parent);
            Assert.False(IsOpen(ui, UIControlName.UI_Announcement));
        }
    }
}
