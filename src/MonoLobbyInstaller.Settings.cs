/*
 * Inspector-set prefab references that InstallBindings uses for the lobby's factories.
 */
using ObroMex;
using ObroMex.Meta;
using UnityEngine;
using Zenject;

public partial class MonoLobbyInstaller {
    [System.Serializable]
    public class Settings {
        [Header("UpBonuses")]
        public CurrencyBonusView CoinBonusViewPrefab;
        public CurrencyBonusView GemBonusViewPrefab;

        public FlyHeapView FlyHeapViewPrefab;

        public FlyObjectView FlyObjectViewPrefab;

        [Header("Windows")]
        public BaseWindow[] WindowPrefabs;
    }
}
