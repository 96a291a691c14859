/*
 * Serializable description of one mission with its name, id, image, build name and score values.
 * The private missionScore is not serialized by Unity and is set only through MissionScore.
 */
using UnityEngine;

namespace Dalvavex
{
    [System.Serializable]
    public class MissionScheme {

        public string missionName;
        public int missionId;
        public Sprite missionImage;
        public string buildName;
        public int missionMaxScore;

        int missionScore;

        public int MissionScore
        {
            get
            {
                return missionScore;
            }

            set
            {
                missionScore = value;
            }
        }

        public int MissionMaxScore
        {
            get
            {
                return missionMaxScore;
            }

            set
            {
                missionMaxScore = value;
            }
        }

        /// <summary>
        /// Builds a field-by-field copy, so changing the clone's scores leaves the given scheme
        /// unchanged. The Sprite reference is shared rather than duplicated, and a null argument
        /// throws.
        /// </summary>
        public static MissionScheme CloneMissionScheme(MissionScheme givenMissionScheme)
        {
            MissionScheme clonedMissionScheme = new MissionScheme();

            clonedMissionScheme.missionId = givenMissionScheme.missionId;
            clonedMissionScheme.missionName = givenMissionScheme.missionName;
            clonedMissionScheme.missionImage = givenMissionScheme.missionImage;
            clonedMissionScheme.buildName = givenMissionScheme.buildName;
            clonedMissionScheme.MissionScore = givenMissionScheme.MissionScore;
            clonedMissionScheme.MissionMaxScore = givenMissionScheme.MissionMaxScore;

            return clonedMissionScheme;
        }
    }
}
