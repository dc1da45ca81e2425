/*
 * One side of a battle: the dino, its skin, the chosen attack / smash / defence motions (motion
 * index including skin * 3), its stats and HP, and the action picked for the current round.
 * The player's dino number is the one kept in DataManager (playerNumber), so it is the same value
 * everywhere and lasts across runs.
 */
public class PlayerData
{
    private readonly GameEnum.Player player;
    private int number;

    public GameEnum.Action action = GameEnum.Action.None;

    public int skin;
    public int attack;
    public int smash;
    public int defence;

    public DinoData.Stat stat = new DinoData.Stat();

    public int hp;
    public int maxHp;

    public PlayerData(GameEnum.Player _player)
    {
        player = _player;
    }

    public int dinoNumber
    {
        get
        {
            if (player == GameEnum.Player.Player)
            {
                return DataManager.LoadIntData(DataManager.intData.playerNumber, 1);
            }

            return number;
        }
        set
        {
            if (player == GameEnum.Player.Player)
            {
                DataManager.SaveIntData(DataManager.intData.playerNumber, value);
            }
            else
            {
                number = value;
            }
        }
    }

    public bool isAlive
    {
        get { return hp > 0; }
    }
}
