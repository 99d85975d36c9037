using System;

namespace ObroMex
{
    /// <summary>
    /// A product as listed in Config/Products. LocalizedPrice and Internal come from the store
    /// once it is initialized and stay null before.
    /// </summary>
    [Serializable]
    public class StoreProduct
    {
        public string ID;

        /// <summary>
        /// The product's number in the analytics transactions and payments.
        /// </summary>
        public int RefID;

        public StoreProductType ProductType;

        public string Title;

        /// <summary>
        /// The kit's looping Spine animation; empty for none.
        /// </summary>
        public string AnimationName;

        public StoreProductReward Reward;

        [NonSerialized]
        public string LocalizedPrice;

        [NonSerialized]
        public UnityEngine.Purchasing.Product Internal;
    }
}
