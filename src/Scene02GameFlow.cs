/*
 * Runs the battle scene as a chain of coroutines. An intro moves both fighters in. Each round then
 * shows the enemy's announced move, waits for the player to confirm, plays the player's motion and
 * then the enemy's, and resolves and applies damage. Play then returns to a new round, or the
 * defeat sequence runs and the result window opens. playOpponent is the state carried between
 * steps: it marks that the first motion has played, and GameRoundReturn clears it. ReviveFlow
 * separately restores a fighter to full HP and restarts the round.
 */
using System.Collections;
using UnityEngine;

public class Scene02GameFlow : MonoBehaviour
{
    public InGame scene02;
    public Scene02GameAction sceneAction;
    public Scene02GameData sceneData;
    public Scene02GameUI sceneUI;
    [Space]
    public GameResult gameResult;

    [Space]
    public GameObject explosionPrefab;
    public GameObject hitPrefab;
    public GameObject healPrefab;

    [Header("Sound")]
    public AudioClip audioClipStart;
    public AudioClip audioClipWin;
    public AudioClip audioClipLose;
    public AudioClip audioClipDraw;
    public AudioClip explosionClip;
    public AudioClip healClip;

    private bool playOpponent;



    void Start()
    {
        // AI percentages are set before the enemy's display pick is rolled, the same order
        // GameRoundReturn uses for later rounds.
        AIFunction.SetAIActionPercent();
        sceneUI.ActionInfoSet();

        StartCoroutine(IEStartGameHaed());
    }

    IEnumerator IEStartGameHaed()
    {
        yield return new WaitForSeconds(1);

        // 입장
        sceneAction.ActionMove(GameEnum.Player.Player);
        sceneAction.ActionMove(GameEnum.Player.Enemy);

        yield return new WaitForSeconds(2);
        // Waiting on IETrans holds the round start until that coroutine finishes.
        yield return StartCoroutine(sceneAction.IETrans(GameEnum.Player.Enemy));
        StartCoroutine(IEGameStart());
    }

    IEnumerator IEGameStart()
    {
        sceneUI.ActionInfoUpdate();
        yield return null;
        sceneUI.PlayActionInfoAnimation();
        sceneUI.PlaySelectAnimation(GameEnum.Player.Player, true);

        // 치트
        scene02._AIActionCheat();

        Singleton<SoundManager>.singleton.SEPlay(audioClipStart);
    }

    // 액션 플레이
    public void PlayTurn()
    {
        // Called once the player confirms a move. The panel toggle from round start runs again,
        // and the player's selection marker stops bobbing.
        sceneUI.PlayActionInfoAnimation();
        sceneUI.PlaySelectAnimation(GameEnum.Player.Player, false);
        StartCoroutine(IEPlayMotion(GameEnum.Player.Player));
    }

    IEnumerator IEPlayMotion(GameEnum.Player _player)
    {
        sceneUI.PlayIconAnimation(_player);

        sceneAction.ActionMotion(_player);
        yield return new WaitForSeconds(sceneData.GetTime(_player));

        // The first motion to finish starts the other side's motion. The second finds playOpponent
        // set and resolves the round, so a round started by PlayTurn plays the player first, then
        // the enemy.
        if (!playOpponent)
        {
            playOpponent = true;
            switch (_player)
            {
                case GameEnum.Player.Player:
                    StartCoroutine(IEPlayMotion(GameEnum.Player.Enemy));
                    break;
                case GameEnum.Player.Enemy:
                    StartCoroutine(IEPlayMotion(GameEnum.Player.Player));
                    break;
            }
        }
        else
        {
            StartCoroutine(IEPlayRound());
        }
    }

    // 라운드 결과
    IEnumerator IEPlayRound()
    {
        var roundResult = sceneData.BattleResult();
        // Win and Lose are from the player's side: Win keeps the player as winner and Lose swaps
        // the pair. Draw keeps the default pair only so the next step has two sides to work with.
        var winPlayer = GameEnum.Player.Player;
        var losePlayer = GameEnum.Player.Enemy;

        switch (roundResult)
        {
            case GameEnum.RoundResult.Win:
                Singleton<SoundManager>.singleton.SEPlay(audioClipWin);
                sceneUI.PlayWinIconAnimation(winPlayer);
                sceneUI.PlayLoseIconAnimation(losePlayer);
                break;
            case GameEnum.RoundResult.Lose:
                Singleton<SoundManager>.singleton.SEPlay(audioClipLose);
                
                winPlayer = GameEnum.Player.Enemy;
                losePlayer = GameEnum.Player.Player;
                
                sceneUI.PlayWinIconAnimation(winPlayer);
                sceneUI.PlayLoseIconAnimation(losePlayer);
                break;
            case GameEnum.RoundResult.Draw:

                Singleton<SoundManager>.singleton.SEPlay(audioClipDraw);
                sceneUI.PlayDrawIconAnimation();

                break;
        }
        yield return new WaitForSeconds(.5f);
        // The pair is passed on even for a draw, where winner and loser simply mean player and
        // enemy.
        StartCoroutine(IEPlayRoundResult(winPlayer, losePlayer));
    }

    IEnumerator IEPlayRoundResult(GameEnum.Player _winner, GameEnum.Player _loser)
    {
        var players = Singleton<Players>.singleton;
        var roundResult = sceneData.BattleResult();
        var winnerAction = players.PlayerData(_winner).action;
        var loserAction = players.PlayerData(_loser).action;
        var winnerDamage = players.GetDamage(_winner, winnerAction);
        var loserDamage = players.GetDamage(_loser, loserAction);

        // Each cheat flag multiplies by 1000 whichever damage value belongs to its own side,
        // boosting the damage that side deals.
        if (DataManager.GetBool(DataManager.boolData.PlayerDamageCheat))
        {
            if(_winner == GameEnum.Player.Player) {
                winnerDamage *= 1000;
            }
            if(_loser == GameEnum.Player.Player) {
                loserDamage *= 1000;
            }
        }
        if (DataManager.GetBool(DataManager.boolData.EnemyDamageCheat))
        {
            if(_winner == GameEnum.Player.Enemy) {
                winnerDamage *= 1000;
            }
            if(_loser == GameEnum.Player.Enemy) {
                loserDamage *= 1000;
            }
        }

        bool winnerIsRobot
            = DinoDataFunction.GetIsRobot(players.PlayerData(_winner).dinoNumber, players.PlayerData(_winner).skin);

        bool loserIsRobot
            = DinoDataFunction.GetIsRobot(players.PlayerData(_loser).dinoNumber, players.PlayerData(_loser).skin);

        // On a win or loss only the winner's damage is applied, to the loser; the loser's own
        // damage value goes unused.
        if (roundResult != GameEnum.RoundResult.Draw)
        {
            players.SetHpPlus(_loser, -winnerDamage);
            sceneData.GetDinoSpine(_loser).Hit(loserIsRobot);
            PlayHitParticle(_loser);
            sceneUI.UpdateInfoContainer(_loser);
        }
        else
        {
            // In a draw both sides deal half damage, e.g. 30 and 20 become 15 and 10, and both
            // play a hit reaction.
            winnerDamage /= 2;
            loserDamage /= 2;

            sceneData.GetDinoSpine(_winner).Hit(winnerIsRobot);
            sceneData.GetDinoSpine(_loser).Hit(loserIsRobot);

            // HP changes only if each side's HP exceeds the halved hit it would take. With winner
            // HP 12 taking 10 and loser HP 8 taking 15, the second test fails and neither HP
            // changes. Hit particles still play for both.
            if (players.GetHp(_winner) > loserDamage)
            {
                if (players.GetHp(_loser) > winnerDamage)
                {
                    players.SetHpPlus(_winner, -loserDamage);
                    players.SetHpPlus(_loser, -winnerDamage);
                    sceneUI.UpdateInfoContainer(_winner);
                    sceneUI.UpdateInfoContainer(_loser);
                }
            }


            PlayHitParticle(_winner);
            PlayHitParticle(_loser);

        }

        sceneUI.ResetIconAnimation(GameEnum.Player.Player);
        sceneUI.ResetIconAnimation(GameEnum.Player.Enemy);

        // The wait length is taken for the loser, which in a draw is the enemy.
        yield return new WaitForSeconds(sceneData.GetTightTime(_loser));
        StartCoroutine(IEPlayGameResult());
    }

    IEnumerator IEPlayGameResult()
    {
        var players = Singleton<Players>.singleton;
        GameEnum.Player winner = GameEnum.Player.Player;
        GameEnum.Player loser = GameEnum.Player.Enemy;

        // The player is checked first, so if both were down the enemy would be reported as winner;
        // the else-if branch only restates the default pair.
        if (!players.PlayerData(winner).isAlive)
        {
            winner = GameEnum.Player.Enemy;
            loser = GameEnum.Player.Player;
        }
        else if (!players.PlayerData(loser).isAlive)
        {
            winner = GameEnum.Player.Player;
            loser = GameEnum.Player.Enemy;
        }

        // The game ends only when at least one side is down; otherwise the round loop continues
        // through GameRoundReturn.
        if (!players.PlayerData(GameEnum.Player.Player).isAlive || !players.PlayerData(GameEnum.Player.Enemy).isAlive)
        {
            var winnerIsRobot
                    = DinoDataFunction.GetIsRobot(players.PlayerData(winner).dinoNumber, players.PlayerData(winner).skin);

            var loserIsRobot
                = DinoDataFunction.GetIsRobot(players.PlayerData(loser).dinoNumber, players.PlayerData(loser).skin);

            sceneData.GetDinoSpine(loser).Defeat(loserIsRobot);
            sceneUI.PlayDefalteAnimation(loser, false);
            PlayExplosionParticle(loser);
            // The winner's cry starts only after the whole explosion sound sequence, about 1.74
            // seconds of waits, has played.
            yield return StartCoroutine(IEPlayExplosionSound());
            sceneData.GetDinoSpine(winner).Cry(winnerIsRobot);

            yield return new WaitForSeconds(sceneData.GetTime(winner));
            gameResult.ViewResultWindow(winner, false);
        }
        else
        {
            GameRoundReturn();
        }
    }

    void GameRoundReturn()
    {
        // Prepares the next round in the same order as Start. Clearing playOpponent lets
        // IEPlayMotion chain the second motion again.
        AIFunction.SetAIActionPercent();
        sceneUI.ActionInfoSet();
        playOpponent = false;
        StartCoroutine(IEGameStart());
    }

    void PlayHitParticle(GameEnum.Player _player)
    {
        var trans = sceneData.GetDinoSpine(_player).transform;
        // The particle object is created at the fighter's current position and played at once.
        var hit = Instantiate(hitPrefab);

        hit.transform.position = trans.position;
        hit.GetComponent<ParticleSystem>().Play();
    }

    void PlayHealParticle(GameEnum.Player _player)
    {
        var trans = sceneData.GetDinoSpine(_player).transform;
        var heal = Instantiate(healPrefab);

        heal.transform.position = trans.position;
        heal.GetComponent<ParticleSystem>().Play();
    }

    void PlayExplosionParticle(GameEnum.Player _player)
    {
        var trans = sceneData.GetDinoSpine(_player).transform;
        var explosion = Instantiate(explosionPrefab);

        explosion.transform.position = trans.position;
        explosion.GetComponent<ParticleSystem>().Play();
    }

    IEnumerator IEPlayExplosionSound()
    {
        // Ten explosion sounds spaced by uneven waits that add up to 1.74 seconds.
        Singleton<SoundManager>.singleton.SEPlay(explosionClip);
        yield return new WaitForSeconds(0.19f);
        Singleton<SoundManager>.singleton.SEPlay(explosionClip);
        yield return new WaitForSeconds(0.35f);
        Singleton<SoundManager>.singleton.SEPlay(explosionClip);
        yield return new WaitForSeconds(0.13f);
        Singleton<SoundManager>.singleton.SEPlay(explosionClip);
        yield return new WaitForSeconds(0.21f);
        Singleton<SoundManager>.singleton.SEPlay(explosionClip);
        yield return new WaitForSeconds(0.15f);
        Singleton<SoundManager>.singleton.SEPlay(explosionClip);
        yield return new WaitForSeconds(0.21f);
        Singleton<SoundManager>.singleton.SEPlay(explosionClip);
        yield return new WaitForSeconds(0.12f);
        Singleton<SoundManager>.singleton.SEPlay(explosionClip);
        yield return new WaitForSeconds(0.22f);
        Singleton<SoundManager>.singleton.SEPlay(explosionClip);
        yield return new WaitForSeconds(0.16f);
        Singleton<SoundManager>.singleton.SEPlay(explosionClip);
    }

    public void ReviveFlow(GameEnum.Player _player)
    {
        StartCoroutine(IEPlayerReiveFlow(_player));
    }

    IEnumerator IEPlayerReiveFlow(GameEnum.Player _player)
    {
        var players = Singleton<Players>.singleton;

        bool revivePlayerIsRobot
            = DinoDataFunction.GetIsRobot(players.PlayerData(_player).dinoNumber, players.PlayerData(_player).skin);

        // Waits one frame before starting the revive effects.
        yield return null;

        sceneData.GetDinoSpine(_player).Cry(revivePlayerIsRobot);
        PlayHealParticle(_player);
        Singleton<SoundManager>.singleton.SEPlay(healClip);
        sceneUI.PlayDefalteAnimation(_player, true);
        // HP is refilled before the info panel update so the panel shows the full value.
        players.SetHpToMax(_player);
        sceneUI.UpdateInfoContainer(_player);
        AIFunction.SetAIActionPercent();

        yield return new WaitForSeconds(sceneData.GetTime(_player));

        // After the revive animation time, the normal round setup runs, which sets the AI
        // percentages again and re-rolls the enemy's display pick.
        GameRoundReturn();
    }
}
