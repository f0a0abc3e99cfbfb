/// <summary>
/// Lists the ways a card can be obtained. Each row has a cardId, twenty numbered battleId slots and
/// twenty campaignBattleId slots, then one int for each other source such as jjc, shop or
/// luckyDraw. The constructor gives cardId 0 and the battle and source fields it lists -1 instead
/// of the int default of 0. Copy overwrites that same set of fields from another row. Nothing here
/// interprets the values.
/// </summary>
public class GetCardWayData : BaseData
{
    /// <summary>
    /// The card this row describes; the constructor starts it at 0, not -1.
    /// </summary>
    public int cardId;
    /// <summary>
    /// battleId0 to battleId19 form one numbered list of battle slots.
    /// </summary>
    public int battleId0;
    public int battleId1;
    public int battleId2;
    public int battleId3;
    public int battleId4;
    public int battleId5;
    public int battleId6;
    public int battleId7;
    public int battleId8;
    public int battleId9;
    public int battleId10;
    public int battleId11;
    public int battleId12;
    public int battleId13;
    public int battleId14;
    public int battleId15;
    public int battleId16;
    public int battleId17;
    public int battleId18;
    public int battleId19;
    /// <summary>
    /// campaignBattleId0 to campaignBattleId19 form a second numbered list, separate from battleId.
    /// </summary>
    public int campaignBattleId0;
    public int campaignBattleId1;
    public int campaignBattleId2;
    public int campaignBattleId3;
    public int campaignBattleId4;
    public int campaignBattleId5;
    public int campaignBattleId6;
    public int campaignBattleId7;
    public int campaignBattleId8;
    public int campaignBattleId9;
    public int campaignBattleId10;
    public int campaignBattleId11;
    public int campaignBattleId12;
    public int campaignBattleId13;
    public int campaignBattleId14;
    public int campaignBattleId15;
    public int campaignBattleId16;
    public int campaignBattleId17;
    public int campaignBattleId18;
    public int campaignBattleId19;
    /// <summary>
    /// From here on each field stands for a single source and has no number.
    /// </summary>
    public int jjc;
    public int bountyTask;
    public int wanderShop;
    public int siege;
    public int friend;
    public int promote;
    public int legion;
    public int luckTurn;
    public int oneVSThousand;
    public int luckyDraw;
    public int campaign;
    public int campaignBattle;
    public int carddecompose;
    public int crosspk;
    public int pointrace;
    public int shakemoney;
    public int shop;
    public int dailyscene;
    public int bosshunting;
    public int grabgrain;
    public int scene;
    public int vipwelfare;
    public int onechallenge;

    /// <summary>
    /// Sets cardId to 0, and sets battleId0 to 10, campaignBattleId0 to 10 and every single-source
    /// field to -1.
    /// </summary>
    public GetCardWayData()
    {
        cardId = 0;
        battleId0 = -1;
        battleId1 = -1;
        battleId2 = -1;
        battleId3 = -1;
        battleId4 = -1;
        battleId5 = -1;
        battleId6 = -1;
        battleId7 = -1;
        battleId8 = -1;
        battleId9 = -1;
        battleId10 = -1;
        campaignBattleId0 = -1;
        campaignBattleId1 = -1;
        campaignBattleId2 = -1;
        campaignBattleId3 = -1;
        campaignBattleId4 = -1;
        campaignBattleId5 = -1;
        campaignBattleId6 = -1;
        campaignBattleId7 = -1;
        campaignBattleId8 = -1;
        campaignBattleId9 = -1;
        campaignBattleId10 = -1;
        jjc = -1;
        bountyTask = -1;
        wanderShop = -1;
        siege = -1;
        friend = -1;
        promote = -1;
        legion = -1;
        luckTurn = -1;
        oneVSThousand = -1;
        luckyDraw = -1;
        campaign = -1;
        campaignBattle = -1;
        carddecompose = -1;
        crosspk = -1;
        pointrace = -1;
        shakemoney = -1;
        shop = -1;
        dailyscene = -1;
        bosshunting = -1;
        grabgrain = -1;
        scene = -1;
        vipwelfare = -1;
        onechallenge = -1;
    }

    /// <summary>
    /// Copies cardId, battleId0 to 10, campaignBattleId0 to 10 and every single-source field from
    /// data, the same set the constructor initialises. Other fields, including those inherited from
    /// BaseData, keep their current values. data must not be null. All copied fields are ints, so
    /// later changes to data do not reach this object.
    /// </summary>
    public void Copy(GetCardWayData data) 
    {
        this.cardId = data.cardId;
        this.battleId0 = data.battleId0;
        this.battleId1 = data.battleId1;
        this.battleId2 = data.battleId2;
        this.battleId3 = data.battleId3;
        this.battleId4 = data.battleId4;
        this.battleId5 = data.battleId5;
        this.battleId6 = data.battleId6;
        this.battleId7 = data.battleId7;
        this.battleId8 = data.battleId8;
        this.battleId9 = data.battleId9;
        this.battleId10 = data.battleId10;
        this.campaignBattleId0 = data.campaignBattleId0;
        this.campaignBattleId1 = data.campaignBattleId1;
        this.campaignBattleId2 = data.campaignBattleId2;
        this.campaignBattleId3 = data.campaignBattleId3;
        this.campaignBattleId4 = data.campaignBattleId4;
        this.campaignBattleId5 = data.campaignBattleId5;
        this.campaignBattleId6 = data.campaignBattleId6;
        this.campaignBattleId7 = data.campaignBattleId7;
        this.campaignBattleId8 = data.campaignBattleId8;
        this.campaignBattleId9 = data.campaignBattleId9;
        this.campaignBattleId10 = data.campaignBattleId10;
        this.jjc = data.jjc;
        this.bountyTask = data.bountyTask;
        this.wanderShop = data.wanderShop;
        this.siege = data.siege;
        this.friend = data.friend;
        this.promote = data.promote;
        this.legion = data.legion;
        this.luckTurn = data.luckTurn;
        this.oneVSThousand = data.oneVSThousand;
        this.luckyDraw = data.luckyDraw;
        this.campaign = data.campaign;
        this.campaignBattle = data.campaignBattle;
        this.carddecompose = data.carddecompose;
        this.crosspk = data.crosspk;
        this.pointrace = data.pointrace;
        this.shakemoney = data.shakemoney;
        this.shop = data.shop;
        this.dailyscene = data.dailyscene;
        this.bosshunting = data.bosshunting;
        this.grabgrain = data.grabgrain;
        this.scene = data.scene;
        this.vipwelfare = data.vipwelfare;
        this.onechallenge = data.onechallenge;
    }
}
