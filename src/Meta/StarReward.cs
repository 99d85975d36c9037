/*
 * Star reward data whose booster names are parsed into BoosterType values on first read and
 * cached.
 */
using System;

namespace ObroMex.Meta {

    [Serializable]
    public class StarReward {

        public int HardCurrency;

        private BoosterType[] _boostersTypes;
        public string[] Boosters;

        public BoosterType[] BoostersTypes {
            get {
                // The array is built only once, so later edits to Boosters are not reflected.
                if (_boostersTypes == null) {
                    _boostersTypes = new BoosterType[Boosters.Length];
                    for (int i = 0; i < Boosters.Length; i++) {
                        _boostersTypes[i] = (BoosterType)Enum.Parse(typeof(BoosterType), Boosters[i]);
                    }
                }

                return _boostersTypes;
            }
        }
    }
}
