/*
 * Checks the garage's extras: free gold, a promotion image and its link, taking the sign-in name,
 * matching a colour to the palette, and showing saved paint and parts when the garage starts
 * again.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ExtrasTests : GarageTest {
    [Fact]
    public void FreeGoldIsAddedAndShown() {
        Returning(50);
        Do("GarageScene onFreeGold");
        Do("GarageScene/UI/FreeCoin onGetFreeMoney");
        // 50 + 200 gold from the free-gold dialog.
        Assert.Equal(250, Gold());
        Assert.Equal("250", Text("GarageScene/TOP/Gold"));
    }

    [Fact]
    public void PromotionImageIsShownFromALocalFileAndItsLinkOpens() {
        Returning();
        string image = Path.Combine(saveDir, "promo.png");
        // 24 bytes is the least the stub's LoadImage accepts; it reads width from bytes 16 to 19
        // and height from bytes 20 to 23, big-endian, which gives 64 and 32.
        byte[] png = new byte[24];
        new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }.CopyTo(png, 0);
        png[19] = 64;
        png[23] = 32;
        File.WriteAllBytes(image, png);
        LocalDB.promotionUrl = "https://example.com/sale";
        LocalDB.promotionImgUrl = "file://" + image;
        MsgFacade.sendMsg(MsgFacade.MsgType.GetExtraDataSuccess);
        Run();
        Assert.True(Shown("GarageScene/Garage/Promotion"));
        Texture2D texture = (Texture2D)scene.promotionRawImg.texture;
        Assert.Equal(64, texture.width);
        Assert.Equal(32, texture.height);

        Do("GarageScene commonClick GarageScene/Garage/Promotion");
        Assert.Contains("OpenURL https://example.com/sale", Engine.log);
    }

    [Fact]
    public void SignInNameIsTakenOnlyWhileThePlayerHasNone() {
        // A first start without Returning, so the player has no name yet.
        Start(true);
        GarageScene.getNameAction(false, "Ghost");
        Assert.Equal("NoneYsk", LocalDB.getDriverName());
        GarageScene.getNameAction(true, "Ace");
        // Ignored, because a name is already set.
        GarageScene.getNameAction(true, "Other");
        Assert.Equal("Ace", LocalDB.getDriverName());
        MsgFacade.sendMsg(MsgFacade.MsgType.UpdateNums);
        Assert.Equal("Ace", Text("GarageScene/UI/MainMenu/Name"));
    }

    [Fact]
    public void ColorIdxFindsThePaletteColourWithinTolerance() {
        Returning();
        Assert.Equal(3, GarageScene.getColorIdx(new Color(0.11f, 0.69f, 0.21f)));
        // Slightly off colour 3 again, but outside the tolerance, so -1.
        Assert.Equal(-1, GarageScene.getColorIdx(new Color(0.13f, 0.7f, 0.2f)));
    }

    [Fact]
    public void SavedPaintAndPartsAreShownOnTheNextStartBeforeTheModShopOpens() {
        Returning(0, 6);
        scene.OnOperateColor();
        Run();
        Do("GarageScene/Garage/OperateModShop onModTabPaintin");
        Do("click GarageScene/Garage/OperateModShop/OperatePainting/HorzLayoutGroup 6");
        Do("GarageScene/Garage/OperateModShop onPaintColor");
        Do("GarageScene/Garage/OperateModShop onModTabTails");
        Do("click GarageScene/Garage/OperateModShop/OperateSpoiler/HorzLayoutGroup 4");
        Do("GarageScene/Garage/OperateModShop onFixTail");
        // Saves, then Start(false) reloads from the same folder without Returning, so the new
        // scene shows the saved state.
        LocalDB.save();

        Start(false);
        Assert.Equal(XGlobal.instance.carColors[6], scene.currentCar.bodyRenderer.material.color);
        Assert.True(scene.currentCar.transform.Find("Tails/Tail4").gameObject.activeSelf);
        // The paint and the spoiler together took 4 of the 6 diamonds.
        Assert.Equal(2, Diamonds());
    }
}
