/*
 * Holds the game's settings and progress in one component reached through the static instance that
 * Awake sets. Awake first looks for the Cash key. Without it nothing has been saved yet and the
 * field defaults stand; with it, cash, control type, each level's state and each car's upgrade
 * levels are read back. saveContainer writes these same keys, with LevelState and the upgrade
 * names followed by an index counted from 0. resetAllToInitialValues restores the defaults and
 * saves them at once. Mode, current car and level, the other level settings and the tutorial texts
 * are never saved.
 */
using System;
using UnityEngine;

namespace Assets.Source.DataControl.GameData
{
    /// <summary>
    /// Singleton game data: mode, selected car and level, cash, upgrades, level settings and
    /// tutorial texts. saveContainer keeps the progress in PlayerPrefs and Awake reads it back.
    /// </summary>
    public class DataContainer : MonoBehaviour
    {
        public enum GameModes
        {
            FREERIDE,
            CAREERMODE
        }

        /// <summary>
        /// Saved as its int value (ARROW 0, WHEEL 1, GYRO 2) and cast back in Awake with no check,
        /// so reordering the members changes what saved values mean.
        /// </summary>
        public enum ControlTypes
        {
            ARROW,
            WHEEL,
            GYRO
        }

        [Serializable]
        public class UpgradesData
        {
            public int engine;
            public int brakes;
            public int tires;
        }

        [Serializable]
        public class LevelSettings
        {
            /// <summary>
            /// Saved as its int value (Block 0, Open 1, Clear 2). A level with no saved key reads
            /// back 0 from PlayerPrefs.GetInt, so it comes back blocked.
            /// </summary>
            public enum LevelState
            {
                Block,
                Open,
                Clear
            }

            public enum CargoType
            {
                Box,
                Barrel
            }

            public LevelState state = LevelState.Block;
            public bool enableCargo;
            /// <summary>
            /// The crash limit holds unless a level turns it off, as the fourth level does.
            /// </summary>
            public bool enableCrashes = true;
            public bool loadLogs;
            // Spawn points count from 1.
            public int startPointNum = 1;
            public int finishPointNum = 2;
            public int[] checkPoints = new int[0];
            public int crashCount = 3;
            // 0 means no time limit.
            public float timeLimit;
            public int bonus = 100;
            public int logsCount;
            public string tutorial = "";
        }

        public static DataContainer instance;

        /// <summary>
        /// The cash of a new player and the cash after a reset.
        /// </summary>
        private const int initialCash = 300;

        public GameModes gameMode = GameModes.CAREERMODE;
        public int currentCar;
        public int currentLevel;
        public int userCash = initialCash;
        public ControlTypes controlType = ControlTypes.ARROW;
        /// <summary>
        /// One entry a car, indexed by car number; the save keys append that index, so the first
        /// car's engine is saved as Engine0.
        /// </summary>
        public UpgradesData[] upgradesData = { new UpgradesData() };

        /// <summary>
        /// Five levels. Only the first is Open by default and the rest keep the Block default. The
        /// fourth starts at spawn point 6 and asks for two logs.
        /// </summary>
        public LevelSettings[] levelSettings =
        {
            new LevelSettings { state = LevelSettings.LevelState.Open, startPointNum = 1, finishPointNum = 2, checkPoints = new[] { 1, 2 }, crashCount = 5, bonus = 100,
                tutorial = "Drive through the checkpoints to the finish." },
            new LevelSettings { startPointNum = 2, finishPointNum = 3, checkPoints = new[] { 3 }, timeLimit = 90, bonus = 150,
                tutorial = "Reach the finish before the time runs out." },
            new LevelSettings { enableCargo = true, startPointNum = 1, finishPointNum = 3, checkPoints = new[] { 2 }, bonus = 200,
                tutorial = "Bring the cargo to the finish without losing it." },
            new LevelSettings { loadLogs = true, enableCrashes = false, startPointNum = 6, logsCount = 2, bonus = 250,
                tutorial = "Load two logs onto the truck with the crane." },
            new LevelSettings { enableCargo = true, startPointNum = 3, finishPointNum = 1, checkPoints = new[] { 3, 1 }, crashCount = 2, timeLimit = 150, bonus = 400,
                tutorial = "Cargo, checkpoints and the clock: the last run." }
        };

        /// <summary>
        /// These flags are not written by saveContainer.
        /// </summary>
        [HideInInspector]
        public bool firstRun;
        [HideInInspector]
        public bool showControlsSetup;
        [HideInInspector]
        public bool showMainTutorial;

        public string[] gameTutorialMessages =
        {
            "Drive with the pedals; steer with the wheel, the tilt of the phone or the arrows.",
            "Switch forward and reverse on the gear box; low gear and diff lock help on hard ground.",
            "Too many crashes, a roll-over or a hard landing ends the run."
        };

        public string[] freerideTutorialMessages =
        {
            "Free ride: no time and no crash limits.",
            "Load logs with the crane and bring them to a finish marker: each pays 100."
        };

        void Awake()
        {
            instance = this;
            // saveContainer writes Cash together with every other key, so its presence stands for
            // a full save.
            if (!PlayerPrefs.HasKey("Cash"))
                return;
            userCash = PlayerPrefs.GetInt("Cash");
            controlType = (ControlTypes)PlayerPrefs.GetInt("ControlType");
            for (int i = 0; i < levelSettings.Length; i++)
                levelSettings[i].state = (LevelSettings.LevelState)PlayerPrefs.GetInt("LevelState" + i);
            for (int car = 0; car < upgradesData.Length; car++)
            {
                upgradesData[car].engine = PlayerPrefs.GetInt("Engine" + car);
                upgradesData[car].brakes = PlayerPrefs.GetInt("Brakes" + car);
                upgradesData[car].tires = PlayerPrefs.GetInt("Tires" + car);
            }
        }

        public void saveContainer()
        {
            PlayerPrefs.SetInt("Cash", userCash);
            PlayerPrefs.SetInt("ControlType", (int)controlType);
            for (int i = 0; i < levelSettings.Length; i++)
                PlayerPrefs.SetInt("LevelState" + i, (int)levelSettings[i].state);
            for (int car = 0; car < upgradesData.Length; car++)
            {
                PlayerPrefs.SetInt("Engine" + car, upgradesData[car].engine);
                PlayerPrefs.SetInt("Brakes" + car, upgradesData[car].brakes);
                PlayerPrefs.SetInt("Tires" + car, upgradesData[car].tires);
            }
        }

        /// <summary>
        /// First level open, the others blocked, no upgrades, the starting cash and arrows.
        /// </summary>
        public void resetAllToInitialValues()
        {
            userCash = initialCash;
            controlType = ControlTypes.ARROW;
            for (int i = 0; i < levelSettings.Length; i++)
                levelSettings[i].state = i == 0 ? LevelSettings.LevelState.Open : LevelSettings.LevelState.Block;
            foreach (UpgradesData data in upgradesData)
            {
                data.engine = 0;
                data.brakes = 0;
                data.tires = 0;
            }
            // Saved at once, so the reset outlives the session.
            saveContainer();
        }
    }
}
