using System;
using System.IO;
using TKData;
using TKMsg;
using UnityEngine;
using Xunit;
using static TKGame.Tests.TestGame;

namespace TKGame.Tests
{
    /// <summary>
    /// The UI guide and the cut scenes (issue 17) as a player meets them, on GameStartMenu with the
    /// bootstrap running. Battle levels are not written, so the cut scene's round is built in code.
    /// </summary>
    public class TutorialTests
    {
        static int s_accounts;

        readonly string m_account = "recruit" + ++s_accounts;

        static void Until(Func<bool> condition)
        {
            TestGame.Until(condition, 5000);
        }

        /// <summary>Registers or logs in m_account and enters the game.</summary>
        void Enter(string button)
        {
            LogIn(m_account, button);
            Click(UIControlName.UI_Login, "Btn_Enter");
        }

        [Fact]
        public void GuidePointsAtStepButtonAndContinuesAfterRestart()
        {
            // A new account plays the battle tutorial first; the next run enters the garage, on the
            // guide's first step.
            TestGame.StartProgram();
            Enter("Btn_Register");
            Until(() => GameDataCenter.Instance.LevelToLoad == "Terrain_00");
            bool finished = false;
            GameHttpResponseManger.Instance.AddMap(TKMsgHandler.ResponseID.Every, data => finished |= data.Keys.Contains("_dataUser"));
            TKMsgManager.MsgHandler.ClientReq_FinishBattleTutorial();
            Until(() => finished);
            TestGame.StartProgram();
            string device = Application.persistentDataPath;
            Enter("Btn_Login");

            // Step 1 opens with a tip; a click anywhere on the mask goes on.
            Until(() => Shown(UIControlName.UI_Tutorial));
            Assert.False(Child(UIControlName.UI_Tutorial, "Container_Mark").activeSelf);
            Transform left = Child(UIControlName.UI_Tutorial, "Container_CommanderLeft").transform;
            Assert.Equal("Welcome to the garage commander. Tap to go on.", QuickTool.FindChildRecursively(left, "Label_word").GetComponent<UILabel>().text);
            Child(UIControlName.UI_Tutorial, "Texture_Mask").SendMessage("OnClick");

            // Then it points at the top bar's option button, lifted above the mask.
            GameObject option = Child(UIControlName.UI_Top, "Btn_Option");
            Transform right = Child(UIControlName.UI_Tutorial, "Container_CommanderRight").transform;
            Until(() => Shown(UIControlName.UI_Tutorial) && Child(UIControlName.UI_Tutorial, "Container_Mark").activeSelf);
            Assert.Equal(right, option.transform.parent.parent);
            Assert.Equal("The news and options are here.", QuickTool.FindChildRecursively(right, "Label_word").GetComponent<UILabel>().text);

            // The click runs the button's own handler, puts the button back and saves step 2.
            option.SendMessage("OnClick");
            StandInDriver.Frames(3);
            Assert.True(Shown(UIControlName.UI_Announcement));
            Assert.Equal(GameUIControlManager.Instance.GetUIControl((int)UIControlName.UI_Top).transform, option.transform.parent);
            Assert.Equal(1, option.GetComponent<UIButton>().onClick.Count);
            Assert.Equal("{\"TurotialCurrentStep\":2}", File.ReadAllText(Path.Combine(device, "GameConfig.bin")));
            // Step 2 is on the main menu's task button.
            Until(() => Shown(UIControlName.UI_Tutorial) && Child(UIControlName.UI_Tutorial, "Container_Mark").activeSelf);
            Assert.NotNull(QuickTool.FindChildRecursively(Child(UIControlName.UI_Tutorial, "Container_CommanderLeft").transform, "Task"));

            // The server still says step 1; the next run on this device goes on from step 2.
            TestGame.StartProgram(device);
            Enter("Btn_Login");
            Until(() => Shown(UIControlName.UI_Tutorial) && Child(UIControlName.UI_Tutorial, "Container_Mark").activeSelf);
            Assert.NotNull(QuickTool.FindChildRecursively(Child(UIControlName.UI_Tutorial, "Container_CommanderLeft").transform, "Task"));
            // The main menu's broadcast request is the last answer of this run.
            Until(() => GameDataCenter.Instance.BoardcastStrs.Count > 0);
        }

        [Fact]
        public void CutSceneShowsTextAndSkipStartsRound()
        {
            TestGame.StartProgram(null);
            GameDataCenter.Instance.UIInternalCache.GameMode = GameMode.CampaignMode;

            // The battle's first round has a cut scene.
            TestGame.BattleData(1);
            GameObject camera = new GameObject("CutSceneCamera");
            CameraPathAnimator path = camera.AddComponent<CameraPathAnimator>();
            path.animationObject = camera.transform;
            GameRoundConfig round = TestGame.Battlefield(1, new CutSceneData { CameraPathAni = path, Content = "tutorial_battle" }).CurrentGameRound;

            Assert.True(Shown(UIControlName.UI_CutScene));
            Assert.True(Child(UIControlName.UI_CutScene, "Container_Message").activeSelf);
            Assert.Equal("Now take your tank into battle!", Child(UIControlName.UI_CutScene, "Label_Content").GetComponent<UILabel>().text);
            Assert.True(camera.activeSelf);
            Assert.Equal(0f, round.TimerStep);

            Child(UIControlName.UI_CutScene, "Btn_Skip").SendMessage("OnClick");
            StandInDriver.Frames(5);
            Assert.False(Shown(UIControlName.UI_CutScene));
            Assert.False(camera.activeSelf);
            Assert.True(round.TimerStep > 0f);
        }
    }
}
