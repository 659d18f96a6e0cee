/*
 * Debug panel that edits the GlobalEnvironmentColor component on the GridFacade object at runtime.
 * With no category open, it shows buttons for Building, Road and Background, plus four presets
 * that overwrite all nine values at once. Opening a category switches to an editor box where
 * DrawColor offers step buttons for the mono amount and for each channel of the multiply and added
 * colors. The result is written back on every OnGUI pass. While the editor is shown, grid input
 * and GameUI are locked; Close clears the category flags and unlocks them.
 */
using UnityEngine;
using System.Collections.Generic;


using President;
using President.Grid;
using President.Models;
using PresidentDebug;

namespace PresidentDebug
{
    public class GlobalEnvironmentColorPanel : DebugPanel<GlobalEnvironmentColorPanel>
    {
        static int cursor;

        /// <summary>
        /// Shared background for every style GetStyle builds.
        /// </summary>
        Texture2D texture = new Texture2D(128, 128);
        /// <summary>
        /// At most one of these three flags is set at a time: the menu sets one per click and
        /// returns, and Close clears all three.
        /// </summary>
        bool isBuilding;

        bool isRoad;

        bool isBackground;

        /// <summary>
        /// Passed to Lock and Unlock when grid input and GameUI are locked and released.
        /// </summary>
        List<LockerController> m_lockerControllers = new List<LockerController>();

        protected override void OnGUI()
        {
            base.OnGUI();

            // Fetched on every OnGUI call. The panel keeps no copy of the colors, so whatever the
            // component holds is what is shown and edited.
            var envColor = SingletonBehaviour<GridFacade>.Instance.GetComponent<GlobalEnvironmentColor>();

            // Menu view: it runs only while no category is open and returns early, so the editor
            // below never draws in the same pass.
            if (!isBuilding && !isRoad && !isBackground)
            {
                GUILayout.Space(20);

                var textStyle = GetStyle(30, bold: true);

                if (GUILayout.Button("Building", textStyle))
                {
                    isBuilding = true;
                }

                GUILayout.Space(20);

                if (GUILayout.Button("Road", textStyle))
                {
                    isRoad = true;
                }

                GUILayout.Space(20);

                if (GUILayout.Button("Background", textStyle))
                {
                    isBackground = true;
                }

                GUILayout.Space(20);

                // Restores the component's serialized defaults: white multiply, black added color
                // with alpha 1, and no mono.
                if (GUILayout.Button("Default", textStyle))
                {
                    envColor.normalColor = Color.white;
                    envColor.normalColorAdd = Color.black;
                    envColor.normalColorMono = 0f;
                    envColor.roadColor = Color.white;
                    envColor.roadColorAdd = Color.black;
                    envColor.roadColorMono = 0f;
                    envColor.bgColor = Color.white;
                    envColor.bgColorAdd = Color.black;
                    envColor.bgColorMono = 0f;
                }

                GUILayout.Space(20);

                // Presets write all three sets at once. The values take effect on the shader
                // globals at GlobalEnvironmentColor's next Update.
                if (GUILayout.Button("Designer A", textStyle))
                {
                    envColor.normalColor = new Color(236f / 256f, 229f / 256f, 236f / 256f);
                    envColor.normalColorAdd = new Color(17f / 256f, 17f / 256f, 17f / 256f);
                    envColor.normalColorMono = 0.2f;
                    envColor.roadColor = new Color(244f / 256f, 248f / 256f, 240f / 256f);
                    envColor.roadColorAdd = new Color(0f, 0f, 0f);
                    envColor.roadColorMono = 0f;
                    envColor.bgColor = new Color(211f / 256f, 216f / 256f, 193f / 256f);
                    envColor.bgColorAdd = new Color(13f / 256f, 15f / 256f, 7f / 256f);
                    envColor.bgColorMono = 0f;
                }

                GUILayout.Space(20);

                if (GUILayout.Button("Designer B", textStyle))
                {
                    envColor.normalColor = new Color(0.9f, 0.9f, 1f);
                    envColor.normalColorAdd = new Color(0.15f, 0.1f, 0.1f);
                    envColor.normalColorMono = 0.19f;
                    envColor.roadColor = new Color(244f / 256f, 248f / 256f, 240f / 256f);
                    envColor.roadColorAdd = new Color(0f, 0f, 0f);
                    envColor.roadColorMono = 0f;
                    envColor.bgColor = new Color(1f, 0.95f, 0.8f);
                    envColor.bgColorAdd = new Color(0.1f, 0.15f, 0.1f);
                    envColor.bgColorMono = 0.3f;
                }

                GUILayout.Space(20);

                if (GUILayout.Button("Fix", textStyle))
                {
                    envColor.normalColor = new Color(0.86f, 0.87f, 0.85f);
                    envColor.normalColorAdd = new Color(0.13f, 0.07f, 0.14f);
                    envColor.normalColorMono = 0.2f;
                    envColor.roadColor = new Color(0.85f, 0.86f, 0.83f);
                    envColor.roadColorAdd = new Color(0.1f, 0.1f, 0.1f);
                    envColor.roadColorMono = 0.2f;
                    envColor.bgColor = new Color(0.86f, 0.9f, 0.9f);
                    envColor.bgColorAdd = new Color(0.24f, 0.2f, 0.1f);
                    envColor.bgColorMono = 0.23f;
                }

                return;
            }

            // The box spans 35 percent of the virtual width and 98 percent of the virtual height,
            // offset by 2 percent from the top left.
            var area = new Rect(virtualWidth * 0.02f, virtualHeight * 0.02f, virtualWidth * 0.35f, virtualHeight * 0.98f);
            GUI.Box(area, "Color");

            if (isBuilding)
            {
                // Each category opens its own GUILayout area. Only one flag can be set, so exactly
                // one BeginArea runs and matches the single EndArea at the end.
                GUILayout.BeginArea(area, GetStyle(25, null, true, true));

                GUILayout.Label("Building", GetStyle(20, null, true));

                // DrawColor returns values that are already clamped, and they are written back on
                // every pass, even when no button was pressed.
                var buildingEntry = DrawColor(envColor.normalColor, envColor.normalColorAdd, envColor.normalColorMono);

                envColor.normalColor = buildingEntry.color;
                envColor.normalColorAdd = buildingEntry.colorAdd;
                envColor.normalColorMono = buildingEntry.colorMono;
            }

            if (isRoad)
            {
                GUILayout.BeginArea(area, GetStyle(25, null, true, true));

                GUILayout.Label("Road", GetStyle(20, null, true));

                var roadEntry = DrawColor(envColor.roadColor, envColor.roadColorAdd, envColor.roadColorMono);
                envColor.roadColor = roadEntry.color;
                envColor.roadColorAdd = roadEntry.colorAdd;
                envColor.roadColorMono = roadEntry.colorMono;
            }

            if (isBackground)
            {
                GUILayout.BeginArea(area, GetStyle(25, null, true, true));

                GUILayout.Label("BG", GetStyle(20, null, true));

                var backgroundEntry = DrawColor(envColor.bgColor, envColor.bgColorAdd, envColor.bgColorMono);
                envColor.bgColor = backgroundEntry.color;
                envColor.bgColorAdd = backgroundEntry.colorAdd;
                envColor.bgColorMono = backgroundEntry.colorMono;
            }

            GUILayout.Space(10);

            // Called on every pass while the editor is open.
            LockGridInput();

            // Close clears the flags so the next pass draws the menu again. EndArea still runs
            // below because BeginArea was called this pass.
            if (GUILayout.Button("Close", GetStyle(20, null, true, false, true)))
            {
                isBuilding = false;
                isRoad = false;
                isBackground = false;

                UnLockGridInput();
            }

            GUILayout.EndArea();
        }

        /// <summary>
        /// Color is a struct, so the parameters are local copies. Each row adds the value of
        /// whichever step button was pressed, then clamps to 0..1. For example, mono 0.95 with the
        /// +0.1 button becomes 1.05 and is clamped to 1, and a red channel of 0.005 with -0.01
        /// becomes 0.
        /// </summary>
        GlobalEnvironmentColor.ColorEntry DrawColor(Color color, Color colorAdd, float mono)
        {
            // Step sizes, each drawn as a button in every row: coarse and fine, in both
            // directions.
            var addList = new float[] { -0.1f, -0.01f, 0.01f, 0.1f };

            GUILayout.Label("Mono : " + mono.ToString(), GetStyle(15, Color.black, true));
            GUILayout.BeginHorizontal(GUILayout.Height(30));

            foreach (var value in addList)
            {
                mono += CreateButton(value);
            }

            mono = Mathf.Clamp01(mono);

            GUILayout.EndHorizontal();

            GUILayout.Label("Color R : " + color.r.ToString(), GetStyle(15, new Color(1, 0, 0), true));
            GUILayout.BeginHorizontal(GUILayout.Height(30));

            foreach (var value in addList)
            {
                color.r += CreateButton(value);
            }

            color.r = Mathf.Clamp01(color.r);

            GUILayout.EndHorizontal();

            GUILayout.Label("Color G : " + color.g.ToString(), GetStyle(15, new Color(0, 0.5f, 0), true));
            GUILayout.BeginHorizontal(GUILayout.Height(30));

            foreach (var value in addList)
            {
                color.g += CreateButton(value);
            }

            color.g = Mathf.Clamp01(color.g);

            GUILayout.EndHorizontal();

            GUILayout.Label("Color B : " + color.b.ToString(), GetStyle(15, new Color(0, 0, 1), true));
            GUILayout.BeginHorizontal(GUILayout.Height(30));

            foreach (var value in addList)
            {
                color.b += CreateButton(value);
            }

            color.b = Mathf.Clamp01(color.b);

            GUILayout.EndHorizontal();

            GUILayout.Label("ColorAdd R : " + colorAdd.r.ToString(), GetStyle(15, new Color(1, 0, 0), true));
            GUILayout.BeginHorizontal(GUILayout.Height(30));

            foreach (var value in addList)
            {
                colorAdd.r += CreateButton(value);
            }

            colorAdd.r = Mathf.Clamp01(colorAdd.r);

            GUILayout.EndHorizontal();

            GUILayout.Label("ColorAdd G : " + colorAdd.g.ToString(), GetStyle(15, new Color(0, 0.5f, 0), true));
            GUILayout.BeginHorizontal(GUILayout.Height(30));

            foreach (var value in addList)
            {
                colorAdd.g += CreateButton(value);
            }

            colorAdd.g = Mathf.Clamp01(colorAdd.g);

            GUILayout.EndHorizontal();

            GUILayout.Label("ColorAdd B : " + colorAdd.b.ToString(), GetStyle(15, new Color(0, 0, 1), true));
            GUILayout.BeginHorizontal(GUILayout.Height(30));

            foreach (var value in addList)
            {
                colorAdd.b += CreateButton(value);
            }

            colorAdd.b = Mathf.Clamp01(colorAdd.b);

            GUILayout.EndHorizontal();

            return new GlobalEnvironmentColor.ColorEntry { color = color, colorAdd = colorAdd, colorMono = mono };
        }

        /// <summary>
        /// Returns the step only on the pass in which its button is clicked, and 0 otherwise, so
        /// summing over a row adds at most one step.
        /// </summary>
        float CreateButton(float value)
        {
            if (GUILayout.Button(value.ToString(), GUILayout.ExpandHeight(true)))
            {
                return value;
            }

            return 0f;
        }

        /// <summary>
        /// A null color falls back to black. Every style is centered and uses the shared texture as
        /// background, and it is bold only when bold is set.
        /// </summary>
        GUIStyle GetStyle(int fontSize = 10, Color? color = null, bool bold = false, bool background = false, bool center = false)
        {
            if (color == null)
            {
                color = Color.black;
            }

            var state = new GUIStyleState { textColor = color.Value, background = this.texture };

            var style = new GUIStyle { fontSize = fontSize, alignment = TextAnchor.MiddleCenter, normal = state };

            if (bold)
                style.fontStyle = FontStyle.Bold;

            return style;
        }

        /// <summary>
        /// Takes the locks on the grid input feature and GameUI, and refreshes the construct
        /// button, only while grid input reports itself available.
        /// </summary>
        void LockGridInput()
        {
            if (SingletonBehaviour<GridFacade>.Instance.features[FeatureType.GRID_INPUT].isAvailable)
            {
                m_lockerControllers.Lock(SingletonBehaviour<GridFacade>.Instance.features[FeatureType.GRID_INPUT]);
                m_lockerControllers.Lock(GameUI.Instance);
                GameUI.Instance.ConstructButton.Refresh();
            }
        }

        /// <summary>
        /// Mirrors LockGridInput: releases both locks and refreshes the construct button only when
        /// grid input reports itself unavailable.
        /// </summary>
        void UnLockGridInput()
        {
            if (!SingletonBehaviour<GridFacade>.Instance.features[FeatureType.GRID_INPUT].isAvailable)
            {
                m_lockerControllers.Unlock(SingletonBehaviour<GridFacade>.Instance.features[FeatureType.GRID_INPUT]);
                m_lockerControllers.Unlock(GameUI.Instance);
                GameUI.Instance.ConstructButton.Refresh();
            }
        }
    }
}
