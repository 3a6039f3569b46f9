/*
 * Plain value type holding a level number together with the quests done and the quests needed; the
 * constructor just copies its three arguments.
 */
namespace Zalvevex.Common 
{
    public struct LevelData
    {
        public int Level;
        public int QuestsDone;
        public int QuestsNeeded;

        public LevelData(int level, int questsDone, int questsNeeded)
        {
            Level = level;
            QuestsDone = questsDone;
            QuestsNeeded = questsNeeded;
        }
    }
}
