/*
 * Clicks on NGUI list and tab controls are checked by sending "OnClick" to the clicked object. One
 * test loads a list prefab from text written to disk, adds three items and selects one. The other
 * counts tab clicks reported through m_DelegateOnButtonClick.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace TKGame.Tests
{
    /// <summary>
    /// The game's NGUI controls clicked as NGUI clicks them: the message "OnClick" sent to the clicked object.
    /// </summary>
    public class PluginTests
    {
        [Fact]
        public void ClickOnAListItemSelectsItThroughItsButton()
        {
            TestGame.Start();
            string folder = Path.Combine(StandInDriver.PersistentDataPath, "project");
            Directory.CreateDirectory(Path.Combine(folder, "Resources"));
            // Each line names an object and its components; the grid is indented under the panel,
            // which GetComponentsInChildren below relies on.
            File.WriteAllText(Path.Combine(folder, "Resources", "UI_List.prefab"),
                "UI_List ScrollViewControl\n" +
                "  ScrollViewPanel UIScrollView\n" +
                "    Grid UIGrid UICenterOnChild\n" +
                "  Item ScrollViewItem UIButton onClick=OnSelected\n");
            // Set before Resources.Load, so the load finds the prefab written above.
            StandInDriver.ProjectFolder = folder;
            var control = ((GameObject)Object.Instantiate(Resources.Load("UI_List"))).GetComponent<ScrollViewControl>();
            for (int i = 0; i < 3; i++)
                control.Add(i);
            control.ResetPosition();
            UIGrid grid = control.GetComponentsInChildren<UIGrid>()[0];

            // The clones' buttons call the control's OnSelected with the clicked item.
            grid.GetChild(2).SendMessage("OnClick");
            // The clicked clone itself, not a copy, is the current selection, at index 2.
            Assert.Same(grid.GetChild(2).GetComponent<ScrollViewItem>(), control.CurrentSelected());
            Assert.Equal(2, control.GetCurrnetIdx());
        }

        [Fact]
        public void TabButtonsReportANewSelectionOnceAndReplayAForcedOne()
        {
            TestGame.Start();
            var root = new GameObject("Tabs");
            // Left inactive so the component's Awake runs only on activation, after m_Btns is
            // filled.
            root.SetActive(false);
            var tabs = root.AddComponent<SingleButtonControl>();
            tabs.m_Btns = new[] { new GameObject("Tab0"), new GameObject("Tab1") };
            root.SetActive(true);
            var clicked = new List<int>();
            tabs.m_DelegateOnButtonClick = idx => clicked.Add(idx);

            tabs.m_Btns[1].SendMessage("OnClick");
            // A second click on the already selected tab reports nothing, so the list stays [1].
            tabs.m_Btns[1].SendMessage("OnClick");
            Assert.Equal(new[] { 1 }, clicked);

            // A forced selection replays a click on a later frame; a plain one only moves the index.
            tabs.SelectIdx(0, true);
            Assert.Equal(new[] { 1 }, clicked);
            // The replayed click arrives within two frames, not at once.
            StandInDriver.Frames(2);
            Assert.Equal(new[] { 1, 0 }, clicked);
            tabs.SelectIdx(1);
            // Tab 0 is no longer selected after the plain SelectIdx(1), so this click counts as
            // new.
            tabs.m_Btns[0].SendMessage("OnClick");
            Assert.Equal(new[] { 1, 0, 0 }, clicked);
        }
    }
}
