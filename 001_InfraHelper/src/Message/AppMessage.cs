/*
 * Serializable holder for one application message: a numeric ErrorId plus eight string fields.
 * Each field sits behind a get/set property that stores and returns the value unchanged, with no
 * validation, trimming or defaults. An unset ErrorId reads as 0, and unset strings read as null.
 */
using System;

namespace Infra.Helper.Message
{
    /// <summary>
    /// Serializable makes the runtime serializers write the private fields. Renaming a backing
    /// field therefore changes the serialized form, even when the property names stay the same.
    /// </summary>
    [Serializable]
    public class AppMessage
    {
        /// <summary>
        /// Zero is both the default and a storable value, so an ErrorId of 0 cannot tell an unset
        /// message from one set to 0.
        /// </summary>
        private int _ErrorId;
        private string _ErrorAppl;
        private string _ErrorType;
        /// <summary>
        /// The three Choice fields are independent values; nothing here ties them to each other or
        /// to ErrorType.
        /// </summary>
        private string _Choice1;
        private string _Choice2;
        private string _Choice3;
        private string _Description;
        private string _Category;
        private string _AocCode;

        public int ErrorId
        {
            get
            {
                return this._ErrorId;
            }
            set
            {
                this._ErrorId = value;
            }
        }

        public string ErrorAppl
        {
            get
            {
                return this._ErrorAppl;
            }
            set
            {
                this._ErrorAppl = value;
            }
        }

        public string ErrorType
        {
            get
            {
                return this._ErrorType;
            }
            set
            {
                this._ErrorType = value;
            }
        }

        public string Choice1
        {
            get
            {
                return this._Choice1;
            }
            set
            {
                this._Choice1 = value;
            }
        }

        public string Choice2
        {
            get
            {
                return this._Choice2;
            }
            set
            {
                this._Choice2 = value;
            }
        }

        public string Choice3
        {
            get
            {
                return this._Choice3;
            }
            set
            {
                this._Choice3 = value;
            }
        }

        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
            }
        }

        public string Category
        {
            get
            {
                return this._Category;
            }
            set
            {
                this._Category = value;
            }
        }

        public string AocCode
        {
            get
            {
                return this._AocCode;
            }
            set
            {
                this._AocCode = value;
            }
        }
    }
}
