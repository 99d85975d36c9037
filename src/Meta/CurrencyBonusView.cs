/*
 * A single coin or gem item made through its Zenject factory; FlyHeapView fades its Shadow image
 * in.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex.Meta
{
    public class CurrencyBonusView : View
    {
        public class Factory : PlaceholderFactory<CurrencyBonusView>
        {}

        [SerializeField]
        public Image Shadow;
    }
}
