/*
 * Keeps user data as JSON in PlayerPrefs, measures game and round time from clock readings, and
 * turns game milestones into analytics events. Each Fire method builds a label of key=value pairs
 * joined by semicolons and passes it through FireEvent. FireEvent logs the event and hands it to
 * ADManager.Instance. The game timer and the round timer have separate start fields, so each Get
 * method measures from its own matching Start call.
 */
using System;
using UnityEngine;

namespace Talritix
{
    /// <summary>
    /// Saved user data, play timers and analytics events. Events are handed on to
    /// ADManager.TJCustomEvent, the game's analytics bridge to the phone.
    /// </summary>
    public class Talritix
    {
        private double gameStartSeconds;
        private double roundStartSeconds;

        /// <summary>
        /// Gives null when the key is absent or holds empty text. Otherwise JsonUtility builds a
        /// new T from the saved JSON, and any field missing from that JSON keeps its default.
        /// </summary>
        public T GetUserData<T>(string key) where T : SecureData
        {
            string json = PlayerPrefs.GetString(key, string.Empty);
            if (string.IsNullOrEmpty(json)) return null;
            return JsonUtility.FromJson<T>(json);
        }

        public void SaveUserData(string key, SecureData data)
        {
            PlayerPrefs.SetString(key, JsonUtility.ToJson(data));
            // PlayerPrefs.Save writes to storage now rather than at quit, so the data outlives a
            // crash.
            PlayerPrefs.Save();
        }

        public void StartGameTimer()
        {
            gameStartSeconds = SUtils.GetSeconds(DateTime.Now);
        }

        public double GetGamePlayInSeconds()
        {
            // Elapsed time is a later SUtils.GetSeconds reading minus the one stored by
            // StartGameTimer.
            return SUtils.GetSeconds(DateTime.Now) - gameStartSeconds;
        }

        public void StartRoundTimeStamp()
        {
            roundStartSeconds = SUtils.GetSeconds(DateTime.Now);
        }

        public double GetRoundSeconds()
        {
            return SUtils.GetSeconds(DateTime.Now) - roundStartSeconds;
        }

        public void FireRoundStartEvent(int level, int session)
        {
            FireEvent("round_start", "level=" + level + ";session=" + session);
        }

        public void FireRoundStartOnBoardingEvent()
        {
            FireEvent("onboarding_start", string.Empty);
        }

        public void FireRoundEndEvent(int level, int session, int score, int stage, int perfectHits, int hits, int balls,
                                      int bombs, int sequenceShots, double seconds, int powerUpsSpawned, int powerUpsPicked)
        {
            // Example: level 3, session 2 and score 150 begin the label as
            // "level=3;session=2;score=150". The (int) cast drops the fraction of seconds, so 12.9
            // becomes 12.
            FireEvent("round_end", "level=" + level + ";session=" + session + ";score=" + score + ";stage=" + stage +
                                   ";perfects=" + perfectHits + ";hits=" + hits + ";balls=" + balls + ";bombs=" + bombs +
                                   ";seq_shots=" + sequenceShots + ";seconds=" + (int)seconds +
                                   ";powerups_spawned=" + powerUpsSpawned + ";powerups_picked=" + powerUpsPicked);
        }

        public void FireRoundOnBoardingEndEvent(int hits, int userHits, double seconds, int balls, int perfectHits)
        {
            FireEvent("onboarding_end", "hits=" + hits + ";user_hits=" + userHits + ";seconds=" + (int)seconds +
                                        ";balls=" + balls + ";perfects=" + perfectHits);
        }

        public void FireRoundFailEvent(int level, int session, int score, int stage, int perfectHits, int hits, double seconds,
                                       string reason, int balls, int bombs, int sequenceShots, string powerUpName,
                                       int powerUpsSpawned, int powerUpsPicked)
        {
            // reason and powerUpName are joined in as they are, and a null one becomes empty text
            // in the concatenation.
            FireEvent("round_fail", "level=" + level + ";session=" + session + ";score=" + score + ";stage=" + stage +
                                    ";perfects=" + perfectHits + ";hits=" + hits + ";seconds=" + (int)seconds +
                                    ";reason=" + reason + ";balls=" + balls + ";bombs=" + bombs + ";seq_shots=" + sequenceShots +
                                    ";powerup=" + powerUpName + ";powerups_spawned=" + powerUpsSpawned +
                                    ";powerups_picked=" + powerUpsPicked);
        }

        public void FireCharacterUnlocked(int characterId, string characterName, int session)
        {
            FireEvent("character_unlocked", "id=" + characterId + ";name=" + characterName + ";session=" + session);
        }

        public void FireSingleEvent(string eventId, int value)
        {
            // The label is only the number, so value 5 gives the label "5".
            FireEvent(eventId, value.ToString());
        }

        private void FireEvent(string eventId, string label)
        {
            // The log comes before the hand-off, so the event still shows in the log if ADManager
            // throws.
            Debug.Log("Talritix event: " + eventId + " " + label);
            ADManager.Instance.TJCustomEvent(eventId, label);
        }
    }
}
