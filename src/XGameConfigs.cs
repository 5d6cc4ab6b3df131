/*
 * Holds the game's design data as plain classes filled in on a scene object: cars, match levels,
 * missions, stat caps and per-level stat gains. Other code reaches it through the static instance
 * set in Awake. It reads entries by position: a car is its index in cars, and a mission is its
 * index in missions.
 */
using UnityEngine;
using System.Collections.Generic;

public class XGameConfigs : MonoBehaviour {
    public enum CarRange {
        None,
        C,
        B,
        A,
        S,
    }

    public enum PriceType {
        Gold,
        Diamond,
        Money,
        Other,
    }

    public enum MatchType {
        Race,
        TestDrive,
    }

    public enum MissionType {
        PaintCar,
        UpgradeCar,
        TotalCar,
        TotalStar,
        TotalMatch,
    }

    public class CarPrice {
        public PriceType priceType;
        public int price;
    }

    public class Price {
        public PriceType priceType;
        public int topSpeed, acc, nosSpeed, handle;
    }

    public class Car {
        public string name;
        public Sprite carRange;
        public CarRange carRangeId;
        public GameObject standard;
        public CarPrice unlockPrice;
        public CarPrice fullUpgradePrice;
        /// <summary>
        /// Its length is the top upgrade level for each of the four stats, as
        /// XGlobal.isCarUpgradeFull compares it.
        /// </summary>
        public Price[] upgradePrices;
        public float topSpeed, acc, nosSpeed, handle;
        public Color decalColor;
        public Sprite decalSprite;
        public Texture bodyNormalTex, bodyDecalTex;
    }

    public class Match {
        /// <summary>
        /// Defaults to -1, which is not a valid index into cars.
        /// </summary>
        public int needCarIdx = -1;
        public CarRange needCarRange;
        public MatchType type;
        public string scene;
    }

    public class MatchLevel {
        public Match[] matches;
        public int saleCarIdx;
    }

    public class Mission {
        public MissionType type;
        public MissionDlg.ContentType content;
        public int target;
    }

    public static XGameConfigs instance;

    public List<Car> cars;
    public MatchLevel[] matchLevels;
    public Mission[] missions;
    public float maxTopSpeed, maxAcc, maxNosSpeed, maxHandle;
    /// <summary>
    /// Stat gained per upgrade level; XUser.CarData adds the stored level times this value to the
    /// car's base stat.
    /// </summary>
    public float topSpeedPerLevel, accPerLevel, nosSpeedPerLevel, handlePerLevel;

    private void Awake() {
        instance = this;
    }
}
