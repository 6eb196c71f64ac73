/*
 * Models shop products loaded from CSV rows. ProductData.Create inspects the ItemID column and
 * builds a SetProductData when it holds several ';'-separated IDs, otherwise a plain ProductData;
 * both keep the price, payment type, store fields and expiry from the row. The base constructor
 * calls the virtual ParseItemData, so each class fills its own item fields during base
 * construction. ProductDataStringLoader reads a separate display-string CSV and hands all its rows
 * to ProductDataManager.ApplyDisplayString.
 */
using System;
using System.Linq;
using UnityEngine;

using tangent.tomrun.item;
using tangent.tomrun.resource;

namespace tangent.tomrun.data
{
    /// <summary>
    /// Count and BonusCount are text because set products hold one number per item separated by
    /// ';'.
    /// </summary>
    public class ProductDataCSVRow : CSV2ClassBase
    {
        public int ID { get; private set; }
        public string PrerequisiteItemID { get; private set; }
        public int PrerequisiteItemCount { get; private set; }
        public string ItemID { get; private set; }
        public string Count { get; private set; }
        public string BonusCount { get; private set; }
        public int Price { get; private set; }
        public string PaymentType { get; private set; }
        public string IconID { get; private set; }
        public string SKU { get; private set; }
        public string CurrencyCode { get; private set; }
        public string CashPrice { get; private set; }
        public int Consumable { get; private set; }
        public int ExpireTime { get; private set; }
    }

    public class ProductDataStringLoader : DataLoader
    {

        public ProductDataStringLoader() { }

        #region public

        /// <summary>
        /// Nothing to clear: the loader keeps no state of its own.
        /// </summary>
        public void DataClear()
        {
        }

        public void SetData(string strCSV)
        {
            CSV2Class<DisplayStringCSV> c2cDisplayString = new CSV2Class<DisplayStringCSV>();
            c2cDisplayString.Load(strCSV);

            ProductDataManager.Instance.ApplyDisplayString(c2cDisplayString.All);
        }
        #endregion
    }
    public class ProductData
    {
        public const int PRODUCT_IT_COIN_2X_OBTAIN = 1000000;    // 2¹è ¼ö±Þ ÀÚ°Ý È¹µæ ÀÓ½Ã »óÇ° ¿Ü ±â´É Àû¿ë(ProductData/Test_Product_Coin_2xObtain_0)

        private int m_id;
        private ItemData m_itemData;
        private int m_prerequisiteItemId;
        private int m_prerequisiteItemCount;
        private int m_count;
        private int m_bonusCount;
        private int m_price;
        private ITEM_PREDEFINED_ID m_paymentType;
        protected string m_displayString;
        private string m_strSKU;
        private string m_strCurrencyCode;
        private string m_strCashPrice;
        private bool m_bConsumable;
        private int m_expireTime;

        public static string multipleItemDelimiterChar = ";";
        public static char[] multipleItemDelimiterCharList = new char[] { ';' };


        public ProductData(ProductDataCSVRow _csvRow)
        {
            m_id = Convert.ToInt32(_csvRow.ID);

            // The prerequisite ID is text in the CSV and goes through the same ConvertItemId
            // mapping as item IDs.
            m_prerequisiteItemId = ItemDataCSV.ConvertItemId(_csvRow.PrerequisiteItemID);
            m_prerequisiteItemCount = _csvRow.PrerequisiteItemCount;
            m_price = _csvRow.Price;

            // Enum.Parse is case-sensitive here and throws on an empty or unknown payment type
            // name.
            m_paymentType = (ITEM_PREDEFINED_ID)Enum.Parse(typeof(ITEM_PREDEFINED_ID), _csvRow.PaymentType);

            // Virtual call: in a SetProductData it runs the override before the derived
            // constructor body, which is empty, so the lists are ready once construction ends.
            ParseItemData(_csvRow);

            m_strSKU = _csvRow.SKU;
            m_strCurrencyCode = _csvRow.CurrencyCode;
            m_strCashPrice = _csvRow.CashPrice;

            // Only the value 1 means consumable; 0 or any other number means not.
            m_bConsumable = _csvRow.Consumable == 1 ? true : false;
            m_expireTime = _csvRow.ExpireTime;

        }

        public static ProductData Create(ProductDataCSVRow _csvRow)
        {
            // Any ';' makes a set product, even a single ID followed by ';', which splits into a
            // one-item set.
            if (_csvRow.ItemID.Contains(multipleItemDelimiterChar))
            {
                return new SetProductData(_csvRow);
            }
            return new ProductData(_csvRow);
        }

        public int ID
        {
            get { return m_id; }
        }

        /// <summary>
        /// 1 for a single product; SetProductData returns its list length.
        /// </summary>
        public virtual int ItemCount
        {
            get { return 1; }
        }

        public virtual ItemData ItemData
        {
            get { return m_itemData; }
        }

        public int PrerequisiteItemID
        {
            get { return m_prerequisiteItemId; }
        }

        public int PrerequisiteItemCount
        {
            get { return m_prerequisiteItemCount; }
        }

        public virtual int Count
        {
            get { return m_count; }
        }

        public virtual int BonusCount
        {
            get { return m_bonusCount; }
        }

        public int Price
        {
            get { return m_price; }
        }

        public ITEM_PREDEFINED_ID PaymentType
        {
            get { return m_paymentType; }
        }

        public string SKU
        {
            get { return m_strSKU; }
        }

        /// <summary>
        /// CurrencyCode and CashPrice, unlike the other fields, have public setters, so they can be
        /// replaced after loading.
        /// </summary>
        public string CurrencyCode
        {
            get { return m_strCurrencyCode; }
            set { m_strCurrencyCode = value; }
        }

        public string CashPrice
        {
            get { return m_strCashPrice; }
            set { m_strCashPrice = value; }
        }

        public bool Consumable
        {
            get { return m_bConsumable; }
        }

        public int ExpireTime
        {
            get { return m_expireTime; }
        }

        /// <summary>
        /// Resolved through ResourceManager on every read; nothing is cached here.
        /// </summary>
        public Sprite IconSprite
        {
            get { return ResourceManager.Instance.GetIcon(this); }
        }

        public virtual string DisplayString
        {
            get { return m_displayString; }
            internal set { m_displayString = value; }
        }

        #region private
        protected virtual void ParseItemData(ProductDataCSVRow _csvRow)
        {
            m_itemData = ItemDataManager.Instance.GetById(ItemDataCSV.ConvertItemId(_csvRow.ItemID));
            // Empty or missing Count and BonusCount cells become 0; other text must be an integer
            // or Convert.ToInt32 throws.
            m_count = !string.IsNullOrEmpty(_csvRow.Count) ? Convert.ToInt32(_csvRow.Count) : 0;
            m_bonusCount = !string.IsNullOrEmpty(_csvRow.BonusCount) ? Convert.ToInt32(_csvRow.BonusCount) : 0;
        }
        #endregion
    }

    public class SetProductData : ProductData
    {
        private ItemData[] m_itemDataList;
        private int[] m_countList;
        private int[] m_bonusCountList;
        /// <summary>
        /// Initialized to empty so DisplayStringSub is never null when the display text has no
        /// second part.
        /// </summary>
        private string m_displayStringSub = string.Empty;

        public SetProductData(ProductDataCSVRow _csvRow)
            : base(_csvRow)
        {
        }

        /// <summary>
        /// Set products have no single item, count or bonus; these return null and -1, and the
        /// per-item values are in ItemDataList, CountList and BonusCountList.
        /// </summary>
        public override ItemData ItemData
        {
            get { return null; }
        }

        public override int Count
        {
            get { return -1; }
        }

        public override int BonusCount
        {
            get { return -1; }
        }

        public override int ItemCount
        {
            get { return m_itemDataList.Length; }
        }

        public ItemData[] ItemDataList
        {
            get { return m_itemDataList; }
        }

        public int[] CountList
        {
            get { return m_countList; }
        }

        public int[] BonusCountList
        {
            get { return m_bonusCountList; }
        }

        public override string DisplayString
        {
            get { return m_displayString; }
            internal set
            {
                // Splits the text into a main and a sub part, e.g. "A;B" sets A and B, ";B" sets
                // only B as the main part because empty entries are dropped, and parts after the
                // second are ignored.
                if (value.Contains(multipleItemDelimiterChar))
                {
                    string[] splitList = value.Split(multipleItemDelimiterCharList, StringSplitOptions.RemoveEmptyEntries);
                    if (splitList.Length > 0) m_displayString = splitList[0]; 
                    if (splitList.Length > 1) m_displayStringSub = splitList[1];
                }
                else
                {
                    m_displayString = value;
                }
            }
        }

        public string DisplayStringSub
        {
            get { return m_displayStringSub; }
        }

        protected override void ParseItemData(ProductDataCSVRow _csvRow)
        {
            // Entries line up by position: ItemID "X;Y" with Count "2;5" gives two items with
            // counts 2 and 5. Count needs at least as many entries as ItemID, or indexing past its
            // end throws.
            string[] itemIDStringList = _csvRow.ItemID.Split(multipleItemDelimiterCharList, StringSplitOptions.RemoveEmptyEntries);
            string[] countStringList = _csvRow.Count.Split(multipleItemDelimiterCharList, StringSplitOptions.RemoveEmptyEntries);

            m_itemDataList = new ItemData[itemIDStringList.Length];
            m_countList = new int[itemIDStringList.Length];
            // Arrays start at 0, so with no BonusCount every bonus stays 0.
            m_bonusCountList = new int[itemIDStringList.Length];

            for (int i = 0; i < itemIDStringList.Length; ++i)
            {
                m_itemDataList[i] = ItemDataManager.Instance.GetById(ItemDataCSV.ConvertItemId(itemIDStringList[i]));
                m_countList[i] = Convert.ToInt32(countStringList[i]);
            }

            // When present, BonusCount also needs at least one entry per item ID; extra entries
            // are ignored.
            if (_csvRow.BonusCount != null && _csvRow.BonusCount.Length > 0)
            {
                string[] bonusCountStringList = _csvRow.BonusCount.Split(multipleItemDelimiterCharList, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < itemIDStringList.Length; ++i)
                {
                    m_bonusCountList[i] = Convert.ToInt32(bonusCountStringList[i]);
                }
            }
        }
    }

}
