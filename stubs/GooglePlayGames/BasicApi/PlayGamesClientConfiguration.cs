// Stand-in for the Google Play Games plugin's client configuration and its Builder (only the saved-games
// switch the game sets).
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        private readonly bool m_EnableSavedGames;

        private PlayGamesClientConfiguration(Builder builder)
        {
            m_EnableSavedGames = builder.HasEnableSaveGames();
        }

        public bool EnableSavedGames { get { return m_EnableSavedGames; } }

        public class Builder
        {
            private bool m_EnableSaveGames;

            public Builder EnableSavedGames()
            {
                m_EnableSaveGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(this);
            }

            internal bool HasEnableSaveGames() { return m_EnableSaveGames; }
        }
    }
}
