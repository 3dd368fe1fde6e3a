/*
 * Walks out of Home to the street, the store and the clinic. It checks doors, time outside,
 * walkers, cars, shopping and the check-up. The tests read street objects directly for positions
 * and set a walker's sick flag before touching it; everything else is checked through Look.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PlacesTests
{
    static Vector3 Position() => PlayerMovement.instance.transform.position;

    //The first shown object that has this component, as the example's commands name it
    static T First<T>() where T : Component => Engine.Roots.Where(o => o.activeSelf).Select(o => o.GetComponent<T>()).First(c => c != null);

    [Fact]
    public void DoorsLeadToEachPlaceAndBack_CarryingPositionFacingAndMusic_TimeOutTires()
    {
        Continue();
        Use("Door");
        Assert.Contains("scene 2", Look());
        // Home's music keeps playing in the street; the store and the clinic switch to their own.
        Assert.Contains("sound HomeMusic", Look());
        // Each door puts the player at a fixed spot and facing: the street at -20, 0 facing Front,
        // the store at 0, -6 facing Back, and the street from the clinic at 20, -1.
        Assert.Equal((-20f, 0f), (Position().x, Position().y));
        Assert.Equal(GameManager.Facing.Front, GameManager.current);
        Use("StoreDoor");
        Assert.Contains("sound StoreMusic", Look());
        Assert.Equal((0f, -6f, GameManager.Facing.Back), (Position().x, Position().y, GameManager.current));
        Use("StreetDoor", "ClinicDoor");
        Assert.Contains("scene 4", Look());
        Assert.Contains("sound ClinicMusic", Look());
        Use("StreetDoor");
        Assert.Equal((20f, -1f), (Position().x, Position().y));
        // A minute outside leaves Fatigue at 1 back in Home.
        Do("wait 60");
        Use("HomeDoor");
        Assert.Contains("scene 1", Look());
        Assert.Contains("Fatigue: slider 1/100", Look());
        Assert.Contains("sound HomeMusic", Look());
    }

    [Fact]
    public void HygieneAndImmunityFallOutside_MoreSlowlyInAMask()
    {
        Continue();
        Use("Door");
        // Fifteen seconds outside lower both stats; with a mask, Immunity falls less and Hygiene
        // falls the same.
        Do("wait 15");
        (int immunity, int hygiene) bare = (GameManager.instance.GetImmunity(), GameManager.instance.GetHygiene());
        Assert.True(bare.immunity < 100 && bare.hygiene < 100);

        Continue("ItemCode6=1");
        Use("Wardrobe");
        Do("click Mask");
        Use("Door");
        Do("wait 15");
        Assert.True(GameManager.instance.GetImmunity() > bare.immunity);
        Assert.Equal(bare.hygiene, GameManager.instance.GetHygiene());
    }

    [Fact]
    public void WalkersMove_BumpingOneCostsImmunityAndPoints_ASickOneInfectsOrContaminatesInAMask()
    {
        Continue("Immunity=50", "Points=50");
        Use("Door");
        Do("wait 1.5");
        NPC walker = First<NPC>();
        // The sick flag is set by hand so each case is fixed. A healthy walker costs 5 Immunity
        // and 2 points. A sick one with no immunity infects and costs 102 points, from 50 to -52.
        // A sick one met in a mask only contaminates.
        walker.sick = false;
        float x = walker.transform.position.x;
        int immunity = GameManager.instance.GetImmunity();
        Do("touch " + walker.name);
        Assert.NotEqual(x, walker.transform.position.x);
        Assert.Equal(immunity - 5, GameManager.instance.GetImmunity());
        Assert.Equal(48, GameManager.points);
        Assert.Equal(GameManager.Status.Healthy, GameManager.instance.status);

        Continue("Immunity=0", "Points=50");
        Use("Door");
        Do("wait 1.5");
        First<NPC>().sick = true;
        Do("touch " + First<NPC>().name);
        Assert.Equal(GameManager.Status.Infected, GameManager.instance.status);
        Assert.Equal(-52, GameManager.points);

        Continue("Immunity=0", "ItemCode6=1");
        Use("Wardrobe");
        Do("click Mask");
        Use("Door");
        Do("wait 1.5");
        First<NPC>().sick = true;
        Do("touch " + First<NPC>().name);
        Assert.Equal(GameManager.Status.Contaminated, GameManager.instance.status);
    }

    [Fact]
    public void CarsMove_ACarHitEndsTheGame()
    {
        Continue();
        Use("Door");
        Car car = First<Car>();
        float x = car.transform.position.x;
        Do("wait 0.5");
        // The car has moved within half a second. Touching it drops Health to 0, shows the ending
        // and stops time.
        Assert.NotEqual(x, car.transform.position.x);
        Do("touch " + car.name);
        Assert.Contains("Health: slider 0/100", Look());
        Assert.Contains("Ending: You ran out of health.", Look());
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ShelvesShowTheirItem_EAddsItToTheCart_MasksStopAtTheDaysLimit_MinusTakesOneOut()
    {
        Continue();
        Use("Door", "StoreDoor");
        Do("touch Shelf6");
        Assert.Contains("ItemImage: image Mask", Look());
        Do("key E", "leave Shelf6", "touch Shelf13", "key E", "leave Shelf13");
        // The cart lists each item with its price and quantity: a mask at 20 and Food13 at 15 make
        // 35.
        Assert.Contains("ItemIcon: image Mask\nItemPrice: 20\nItemQuantity: x1\nMinus: button\nItemIcon: image Food13\nItemPrice: 15\nItemQuantity: x1", Look());
        Assert.Contains("CartTotal: 35", Look());
        Do("touch Shelf6", "key E", "key E", "key E");
        // More presses take the masks to three, where the limit notice shows: 3 × 20 + 15 = 75.
        // Minus on the mask then gives 2 and 55.
        Assert.Contains("ItemQuantity: x3", Look());
        Assert.Contains("Limit: You have reached the limit for the number of mask you can buy today.", Look());
        Assert.Contains("CartTotal: 75", Look());

        Do("click CloseLimit", "click Minus");
        Assert.Contains("ItemQuantity: x2", Look());
        Assert.Contains("CartTotal: 55", Look());
    }

    [Fact]
    public void PayingStocksTheItems_TooFewCoinsShowTheNotice_WalkingOutUnpaidIsCaught()
    {
        Continue("Money=50");
        Use("Door", "StoreDoor", "Shelf5", "Shelf5", "Cashier");
        // Two of item 5 at 15 each bill 30. Paying from 50 leaves 20 and stocks both, and the
        // barrier lets the player out.
        Assert.Contains("Bill: Total: 30", Look());
        Do("click Pay", "click ClosePay");
        Assert.Contains("Coins: 20", Look());
        Assert.Contains("CartTotal: 0", Look());
        Assert.Equal(2, Item(5));
        Do("touch Barrier");
        Assert.DoesNotContain("Caught", Look());

        Use("Shelf7", "Cashier");
        Do("click Pay");
        // With 20 coins left the next bill cannot be paid, and crossing the barrier unpaid is
        // caught with nothing stocked.
        Assert.Contains("NoMoney: Not enough coins.", Look());
        Do("click CloseNoMoney", "click ClosePay", "touch Barrier");
        Assert.Contains("Caught: Pay before you leave!", Look());
        Assert.Equal(0, Item(7));
    }

    [Fact]
    public void TheDaysLimitIsCarriedBetweenVisits()
    {
        Continue("Money=500");
        Use("Door", "StoreDoor", "Shelf10", "Shelf10", "Shelf10", "Cashier");
        Do("click Pay", "click ClosePay");
        Assert.Equal(3, Item(10));
        Use("StreetDoor", "StoreDoor", "Shelf10");
        // Three sanitizers bought earlier still count on a later visit, so the first pick hits the
        // limit and the cart stays empty.
        Assert.Contains("Limit: You have reached the limit for the number of hand sanitizer you can buy today.", Look());
        Assert.Contains("CartTotal: 0", Look());
    }

    [Fact]
    public void CheckUpCosts100_IsNotOfferedWithLess_ShowsTheResultAsTheStatus()
    {
        Continue("Money=50");
        Use("Door", "ClinicDoor", "Desk");
        // A check-up needs 100 coins, so with 50 Yes is disabled. With 200 it costs 100, shows
        // Positive as the status and leaves the player at 0, -3.
        Assert.Contains("Yes: button (cannot be clicked)", Look());
        Do("click No");
        Assert.DoesNotContain("Yes", Look());

        Continue("Money=200", "Status=2");
        Use("Door", "ClinicDoor", "Desk");
        Do("click Yes", "wait 9");
        Assert.Contains("Status: Status: Positive\nCoins: 100", Look());
        Assert.Equal((0f, -3f), (Position().x, Position().y));
    }
}
