using System;

namespace SCAN.lib
{
    /// <summary>
    /// Holds the main line of the display and renders it as a single pipe-delimited line through
    /// GetContent.
    /// </summary>
    class ModelDisplayMain : ModelSocket
    {
        private String _zalmerelPartsCode;
        public String ZalmerelPartsCode
        {
            get
            {
                return _zalmerelPartsCode;
            }
            set
            {
                _zalmerelPartsCode = value;
            }
        }

        private String _zalmerelPartsNo;
        public String ZalmerelPartsNo
        {
            get
            {
                return _zalmerelPartsNo;
            }
            set
            {
                _zalmerelPartsNo = value;
            }
        }

        private String _custPartsNo;
        public String CustPartsNo
        {
            get
            {
                return _custPartsNo;
            }
            set
            {
                _custPartsNo = value;
            }
        }

        private String _customer;
        public String Customer
        {
            get
            {
                return _customer;
            }
            set
            {
                _customer = value;
            }
        }

        override
        public String GetContent()
        {
            return ZalmerelPartsCode + "|" + ZalmerelPartsNo + "|" + CustPartsNo + "|" + Customer + "\n";
        }
    }
}
