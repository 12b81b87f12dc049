// Plays the game's jobs (J1 to J11) and the rules they rest on through the example's scene 0, with the stand-in's
// mouse calls and frames, reading what the game shows and its public members.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Host.RegisterScene(0, GameScene.Build);
        SceneManager.LoadScene(0);
        Host.Frames(50);
    }

    static GameManager Game => GameManager.Instance;

    static GameObject ButtonObject => Game._button.gameObject;

    static string ButtonText => Game._button.GetComponentInChildren<TextMeshPro>().text;

    static Enemy CurrentEnemy => Active<Enemy>().Single();

    static List<T> Active<T>()
    {
        return Host.Objects().Select(gameObject => gameObject.GetComponent<T>()).Where(component => component != null).ToList();
    }

    static void ClickButton()
    {
        Host.Click(ButtonObject);
        Host.Frames(50);
    }

    static void Play(Card card, float y = 2)
    {
        Host.Drag(card.gameObject, 0, y);
        Host.Frames(50);
    }

    // Ends turns until a card of that kind is in the hand; a full hand makes room for the library's last card.
    static T InHand<T>() where T : Card
    {
        for (int turn = 0; turn < 3 && Active<T>().Count == 0; turn++)
        {
            if (Active<Card>().Count == 5)
            {
                CradManager.Instance.DiscardCard(Active<Card>()[0].gameObject);
            }
            ClickButton();
        }
        return Active<T>()[0];
    }

    static void WinBattle()
    {
        CurrentEnemy.HitPoint = 0;
        Host.Frames(50);
        Host.Click(Active<Card>()[0].gameObject);
        Host.Frames(50);
    }

    static GameObject Number(Component owner, string name)
    {
        return owner.transform.Find("Stats").Find(name).gameObject;
    }

    [Fact]
    public void StartRun_ShowsTheDeckThenDealsTurnOne()
    {
        Assert.Equal(6, Active<Card>().Count);
        Assert.Equal("START", ButtonText);

        ClickButton();

        Assert.Equal(3, Active<Card>().Count);
        Assert.Equal(3, Game.Actionpoint);
        Assert.Equal(3, Host.Objects().Count(gameObject => gameObject.name == "ActionPoint"));
        Assert.Equal(4, CurrentEnemy.AttackDamage);
        Assert.Equal("ENDTURN", ButtonText);
        Assert.False(ButtonObject.transform.Find("StartScreen").gameObject.activeSelf);
        Assert.Equal(GameManager.EGameState.StandBy, Game.GetGameState());
    }

    [Fact]
    public void StrikeCard_PaysItsCostAndDamagesTheEnemy()
    {
        ClickButton();
        var strike = InHand<CardStrike>();
        var hitPoint = CurrentEnemy.HitPoint;

        Play(strike);

        Assert.Equal(hitPoint - strike.Damage * strike.DamageMulti, CurrentEnemy.HitPoint);
        Assert.Equal(3 - strike.Cost, Game.Actionpoint);
        Assert.Equal(3 - strike.Cost, Host.Objects().Count(gameObject => gameObject.name == "ActionPoint"));
        Assert.False(strike.gameObject.activeSelf);
        Assert.Contains("[animation] Slime: IsInjured", output.ToString());
        Assert.Contains("[sound] AudioManager: Slime injured", output.ToString());
    }

    [Fact]
    public void Card_StaysInTheHandWhenShortOfActionPointsOrDroppedLow()
    {
        ClickButton();
        var strike = InHand<CardStrike>();
        Game.Actionpoint = strike.Cost - 1;

        Play(strike);

        Assert.True(strike.gameObject.activeSelf);
        Assert.Equal(strike.Cost - 1, Game.Actionpoint);
        Assert.Equal(12, CurrentEnemy.HitPoint);

        Game.Actionpoint = 3;
        Play(strike, -1);

        Assert.True(strike.gameObject.activeSelf);
        Assert.Equal(3, Game.Actionpoint);
        Assert.Equal(12, CurrentEnemy.HitPoint);
        Assert.Equal(-3.5f, strike.transform.position.y, 0.01f);
        Assert.Equal(GameManager.EGameState.StandBy, Game.GetGameState());
    }

    [Fact]
    public void HealCard_RaisesTheHerosHitPoints()
    {
        ClickButton();
        var heal = InHand<CardHeal>();
        Hero.Instance.HitPoint = 20;

        Play(heal);

        Assert.Equal(24, Hero.Instance.HitPoint);
        Assert.False(heal.gameObject.activeSelf);
    }

    [Fact]
    public void Heal_StopsAtTheMaximum()
    {
        ClickButton();
        var heal = InHand<CardHeal>();
        Hero.Instance.HitPoint = 28;

        Play(heal);

        Assert.Equal(30, Hero.Instance.HitPoint);
        Assert.Equal("30", Number(Hero.Instance, "HitPoint").GetComponent<TextMeshPro>().text);
    }

    [Fact]
    public void DiceCard_RollsTheClickedNumber()
    {
        ClickButton();
        var dice = InHand<CardD6>();
        var other = Active<Card>().First(card => card != dice);

        Play(dice);

        Assert.Equal(GameManager.EGameState.RollNumber, Game.GetGameState());
        Assert.All(Active<RollableNumber>(), number => Assert.Equal(new Color(0.5f, 0, 0, 1), number.GetComponent<TextMeshPro>().color));
        Assert.False(Host.Drag(other.gameObject, 0, 2));

        Host.Click(Number(Hero.Instance, "HitPoint"));
        Host.Frames(50);

        Assert.InRange(Hero.Instance.HitPoint, 1, 6);
        Assert.Contains("[sound] AudioManager: roll d6", output.ToString());
        var rollResult = Active<RollResultVisual>().Single();
        Assert.Equal(Hero.Instance.HitPoint.ToString(), rollResult.GetComponentInChildren<TextMeshPro>().text);
        Assert.Equal(3, rollResult.transform.position.y, 0.01f);
        Assert.All(Active<RollableNumber>(), number => Assert.Equal(new Color(0, 0, 0, 1), number.GetComponent<TextMeshPro>().color));
        Assert.Equal(GameManager.EGameState.StandBy, Game.GetGameState());

        Host.Frames(100);

        Assert.Equal(8, rollResult.transform.position.y, 0.01f);
    }

    [Fact]
    public void EndTurn_EnemyAttacksAndTheNextTurnIsDealt()
    {
        ClickButton();

        ClickButton();

        Assert.Equal(26, Hero.Instance.HitPoint);
        Assert.Contains("[animation] Slime: IsAttack", output.ToString());
        Assert.Contains("[sound] AudioManager: Slime attack", output.ToString());
        Assert.Equal(6, CurrentEnemy.AttackDamage);
        Assert.Equal(5, Active<Card>().Count);
        Assert.Equal(3, Game.Actionpoint);
    }

    [Fact]
    public void Draw_StopsAtFiveAndShufflesTheDiscardBack()
    {
        ClickButton();
        ClickButton();
        ClickButton();

        Assert.Equal(5, Active<Card>().Count);

        foreach (var card in Active<Card>().Where(card => !(card is CardD6)).OrderBy(card => card.Cost).Take(2).ToList())
        {
            Play(card);
        }
        Assert.Equal(3, Active<Card>().Count);

        ClickButton();

        Assert.Equal(5, Active<Card>().Count);
    }

    [Fact]
    public void MultiNumberEnemy_TakesDamageThroughBThenAAndAttacksWithTheirSum()
    {
        ClickButton();
        WinBattle();
        WinBattle();
        var golem = Active<EnemyMultiNumber>().Single();
        var strike = InHand<CardStrike>();
        golem.HitPointB = 1;
        golem.HitPointA = 1;
        Play(strike);
        var hitPoint = Hero.Instance.HitPoint;

        Assert.Equal(0, golem.HitPointB);
        Assert.Equal(0, golem.HitPointA);
        Assert.Equal(17 - strike.Damage * strike.DamageMulti, golem.HitPoint);
        var attack = golem.AttackDamage + golem.DamageA + golem.DamageB;

        ClickButton();

        Assert.Equal(hitPoint - attack, Hero.Instance.HitPoint);
    }

    [Fact]
    public void MultiNumberEnemy_UsesItsAlterValuesEveryThirdTurnAndLeavesZeroAtZero()
    {
        ClickButton();
        WinBattle();
        WinBattle();
        var golem = Active<EnemyMultiNumber>().Single();
        golem.DamageA = 0;

        ClickButton();

        Assert.Equal((3, 0, 3), (golem.AttackDamage, golem.DamageA, golem.DamageB));

        ClickButton();

        Assert.Equal((6, 0, 4), (golem.AttackDamage, golem.DamageA, golem.DamageB));
        Assert.Equal(10, golem.GetDamage());
    }

    [Fact]
    public void WinBattle_OffersThreeRewardsAndThePickJoinsTheLibrary()
    {
        ClickButton();
        var strike = InHand<CardStrike>();
        var slime = CurrentEnemy;
        slime.HitPoint = 1;

        Play(strike);

        Assert.False(slime.gameObject.activeSelf);
        Assert.Equal("PICKCARD", ButtonText);
        var rewards = Active<Card>();
        Assert.Equal(3, rewards.Count);
        Host.Hover(ButtonObject);
        Assert.Equal(new Color(1, 1, 1, 1), ButtonObject.GetComponent<SpriteRenderer>().color);

        Host.Click(rewards[1].gameObject);
        Host.Frames(50);

        Assert.DoesNotContain(rewards[0].gameObject, Host.Objects());
        Assert.DoesNotContain(rewards[2].gameObject, Host.Objects());
        Assert.Equal("Goblin", CurrentEnemy.gameObject.name);
        Assert.Equal(1, Game.turnIndex);
        Assert.Equal(3, Active<Card>().Count);
        Assert.Equal("ENDTURN", ButtonText);
        CradManager.Instance.ShowEveryCard();
        Assert.Equal(7, Active<Card>().Count);
        Assert.True(rewards[1].gameObject.activeSelf);
    }

    [Fact]
    public void LastEnemyDefeated_WinsTheGameAndRestartLoadsSceneZero()
    {
        ClickButton();
        WinBattle();
        WinBattle();
        var strike = InHand<CardStrike>();
        var golem = Active<EnemyMultiNumber>().Single();
        golem.HitPointB = 0;
        golem.HitPointA = 0;
        golem.HitPoint = 1;

        Play(strike);

        Assert.True(Game._button.win.activeInHierarchy);
        Assert.Equal("RESTART", ButtonText);
        Assert.Equal(GameManager.EGameState.GameEnd, Game.GetGameState());
        var game = Game;

        ClickButton();

        Assert.NotSame(game, Game);
        Assert.Equal("START", ButtonText);
        Assert.False(Game._button.win.activeInHierarchy);
        Assert.Equal(6, Active<Card>().Count);
        Assert.Equal(12, CurrentEnemy.HitPoint);
    }

    [Fact]
    public void HeroAtZero_LosesTheGameWithNoNewTurn()
    {
        ClickButton();
        for (int turn = 0; turn < 6; turn++)
        {
            ClickButton();
        }

        Assert.Equal(0, Hero.Instance.HitPoint);
        Assert.True(Game._button.lost.activeInHierarchy);
        Assert.Equal("RESTART", ButtonText);
        Assert.Equal(6, CurrentEnemy.AttackDamage);
        Assert.Equal(GameManager.EGameState.GameEnd, Game.GetGameState());

        ClickButton();

        Assert.Equal("START", ButtonText);
        Assert.Equal(30, Hero.Instance.HitPoint);
    }

    [Fact]
    public void Background_TurnsRedWhileTheEnemyCanKillTheHero()
    {
        var background = Host.Objects().Single(gameObject => gameObject.name == "Background").GetComponent<SpriteRenderer>();
        for (int turn = 0; turn < 5; turn++)
        {
            ClickButton();
        }
        Assert.Equal(10, Hero.Instance.HitPoint);
        Assert.Equal(1, background.color.g, 0.01f);

        ClickButton();

        Assert.InRange(background.color.g, 0.75f, 0.85f);

        Hero.Instance.HitPoint = 30;
        Host.Frames(200);

        Assert.Equal(1, background.color.g, 0.01f);
    }

    [Fact]
    public void ButtonAndCards_GiveFeedback()
    {
        var sprite = ButtonObject.GetComponent<SpriteRenderer>();
        Host.Hover(ButtonObject);
        Assert.Equal(new Color(1, 1, 1, 0.7f), sprite.color);
        Host.Leave(ButtonObject);
        Assert.Equal(new Color(1, 1, 1, 1), sprite.color);

        ClickButton();

        Assert.Equal(new Color(1, 1, 1, 1), sprite.color);
        Assert.Contains("[sound] AudioManager: button", output.ToString());
        Assert.Equal(3, output.ToString().Split("[sound] AudioManager: draw").Length - 1);

        Host.Click(Active<Card>()[0].gameObject);

        Assert.Contains("[sound] AudioManager: pickup", output.ToString());
        Assert.DoesNotContain("[sound] AudioManager: card", output.ToString());
    }
}
