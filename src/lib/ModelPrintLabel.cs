/*
 * Holds the fields of one print label and turns them into a single pipe-delimited line through
 * GetContent, overriding ModelSocket. Every property is a plain get/set wrapper with no checks,
 * and all values are kept as text.
 */
using System;
using SCAN.lib;

namespace SCAN.lib
{
    class ModelPrintLabel: ModelSocket
    {
        private String _custPartNo;
        public String CustPartNo
        {
            get
            {
                return _custPartNo;
            }
            set
            {
                _custPartNo = value;
            }
        }

        private String _zalmerelPartNo;
        public String ZalmerelPartNo
        {
            get
            {
                return _zalmerelPartNo;
            }
            set
            {
                _zalmerelPartNo = value;
            }
        }

        private String _pridetixPartNo;
        public String PridetixPartNo
        {
            get
            {
                return _pridetixPartNo;
            }
            set
            {
                _pridetixPartNo = value;
            }
        }

        private String _custCode;
        public String CustCode
        {
            get
            {
                return _custCode;
            }
            set
            {
                _custCode = value;
            }
        }

        private String _backNo;
        public String BackNo
        {
            get
            {
                return _backNo;
            }
            set
            {
                _backNo = value;
            }
        }

        private String _modelNo;
        public String ModelNo
        {
            get
            {
                return _modelNo;
            }
            set
            {
                _modelNo = value;
            }
        }

        /// <summary>
        /// A string, written into the label line unchanged.
        /// </summary>
        private string _deliveryDate;
        public string DeliveryDate
        {
            get
            {
                return _deliveryDate;
            }
            set
            {
                _deliveryDate = value;
            }
        }

        private String _partsName;
        public String PartsName
        {
            get
            {
                return _partsName;
            }
            set
            {
                _partsName = value;
            }
        }

        /// <summary>
        /// Kept as text, so GetContent writes it exactly as it was set, with no number formatting.
        /// </summary>
        private string _qty;
        public string Qty
        {
            get
            {
                return _qty;
            }
            set
            {
                _qty = value;
            }
        }

        private String _labelSerial;
        public String LabelSerial
        {
            get
            {
                return _labelSerial;
            }
            set
            {
                _labelSerial = value;
            }
        }

        /// <summary>
        /// Writes nine fields in a fixed order, each followed by "|", then CustPartNo again with
        /// hyphens removed, then "\n". For example, CustCode C1, PartsName P, CustPartNo AB-12,
        /// PridetixPartNo X, BackNo B, ModelNo M, DeliveryDate D, Qty 5 and LabelSerial S give
        /// "C1|P|AB-12|X|B|M|D|5|S|AB12\n". ZalmerelPartNo is not included. A null property becomes
        /// empty text in the concatenation, but CustPartNo must be set because Replace is called on
        /// it.
        /// </summary>
        override
        public String GetContent()
        {
            return CustCode + "|" + PartsName + "|" + CustPartNo + "|" + PridetixPartNo + "|"
                        + BackNo + "|" + ModelNo + "|" + DeliveryDate + "|" + Qty
                        + "|" + LabelSerial + "|"
                        + CustPartNo.Replace("-", string.Empty) + "\n"; 
        }
    }
}
