/*
 * Builds per-car runtime data from XGameConfigs and the state saved in LocalDB: the chosen color,
 * wheel and tail indexes, and four stats. Each stat is the car's base value plus its upgrade level
 * times the per-level gain. The list is created on the first request, with one entry per
 * configured car in config order, and then reused. Stats change only when updateCarProperty is
 * called again.
 */
using UnityEngine;
using System.Collections.Generic;

public class XUser : MonoBehaviour {
    public class CarData {
        public int carIdx;
        public Color color;
        public int carColor, carWheel, carTail;
        public float TopSpeed, Acc, NosSpeed, Handle;

        public CarData(int carIdx) {
            this.carIdx = carIdx;
            // A negative stored state becomes 0, as do the wheel and tail states below.
            carColor = System.Math.Max(0, LocalDB.getCarCurSTATE(carIdx, LocalDB.UpStateCar.COLOR));
            // An index above 9 gives Color.clear instead of reading carColors; indexes 0 to 9 need
            // carColors to be at least that long.
            color = carColor > 9 ? Color.clear : XGlobal.instance.carColors[carColor];
            carWheel = System.Math.Max(0, LocalDB.getCarCurSTATE(carIdx, LocalDB.UpStateCar.WHEEL));
            carTail = System.Math.Max(0, LocalDB.getCarCurSTATE(carIdx, LocalDB.UpStateCar.TAIL));
            updateCarProperty();
        }

        public void updateCarProperty() {
            XGameConfigs cfgs = XGameConfigs.instance;
            XGameConfigs.Car car = cfgs.cars[carIdx];
            // A base topSpeed of 180 at level 3 with topSpeedPerLevel 5 gives 195; the other three
            // stats follow the same rule.
            TopSpeed = car.topSpeed + LocalDB.getCarTopSpeedLevel(carIdx) * cfgs.topSpeedPerLevel;
            Acc = car.acc + LocalDB.getCarAccLevel(carIdx) * cfgs.accPerLevel;
            NosSpeed = car.nosSpeed + LocalDB.getCarNosSpeedLevel(carIdx) * cfgs.nosSpeedPerLevel;
            Handle = car.handle + LocalDB.getCarHandleLevel(carIdx) * cfgs.handlePerLevel;
        }
    }

    public static XUser instance;
    private List<CarData> carDataList;

    private void Awake() {
        instance = this;
    }

    public List<CarData> getCarDataList() {
        // Built on the first call from the car count in the config at that moment; later calls
        // return the same list and the same entries.
        if (carDataList == null) {
            carDataList = new List<CarData>();
            for (int i = 0; i < XGameConfigs.instance.cars.Count; i++)
                carDataList.Add(new CarData(i));
        }
        return carDataList;
    }

    public CarData GetCarData(int idx) {
        // The index is the car's position in XGameConfigs.cars.
        return getCarDataList()[idx];
    }
}
