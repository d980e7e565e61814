// State that lives across scene loads.
public class GameSceneSingleton
{
    static GameSceneSingleton instance;

    public static GameSceneSingleton Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameSceneSingleton();
            }
            return instance;
        }
    }

    public int gameStatus;

    public void setGameStatus(int status)
    {
        gameStatus = status;
    }

    // Whether the ad network has a rewarded video ready.
    public bool mediationIsLoaded()
    {
        return RewardedVideoAd.IsLoaded;
    }
}
