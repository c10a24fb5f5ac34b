using System.Text;

using MelriNo.Io;

namespace MelriNo.Hsi.Device.TestBench
{
    /// <summary>
    /// Abstract class for hardware-objects like DigitalBits, Buttons, Display and Function.
    /// </summary>
    public abstract class ElementClass
    {
        #region Fields
        /// <summary>
        /// Count all elements collected from xml.
        /// </summary>
        static int ElementCount = 0;

        protected bool editMode;

        /// <summary>
        /// Assigned from the running counter in the constructor; unique only until
        /// ResetElementCounter is called.
        /// </summary>
        internal string id;

        private string name;

        private string caption;

        #endregion

        #region Abstract methods and properties
        /// <summary>
        /// Read data of element from buffer.
        /// </summary>
        /// <param name="reader">BufferReader.</param>
        public abstract void ReadDataFromBuffer(BufferReaderClass reader);
        /// <summary>
        /// Write data of element into buffer.
        /// </summary>
        /// <param name="writer">BufferWriter.</param>
        public abstract void WriteDataToBuffer(BufferWriterClass writer);
        protected abstract string GetData();
        protected abstract void SetData(string value);
        #endregion

        #region Methods
        /// <summary>
        /// Returns internal identifier for all elements.
        /// </summary>
        /// <returns>Intern element identifier.</returns>
        public string Id
        {
            get
            {
                return id;
            }
        }
        /// <summary>
        /// Gets the name of the element; falls back to the caption if the name is empty.
        /// </summary>
        public string Name
        {
            get
            {
                string retVal = name;
                // Fallback applies only to an empty name; a null name returns null because the
                // field starts null.
                if (name == string.Empty)
                    retVal = caption;

                return retVal;
            }
            protected set
            {
                // Null is ignored so the field keeps its previous content; an empty string is
                // stored.
                if (value != null) name = value;
            }
        }
        /// <summary>
        /// Gets the caption of the element; falls back to the name if the caption is empty.
        /// </summary>
        public string Caption
        {
            get
            {
                string retVal = caption;
                if (caption == string.Empty)
                    retVal = name;

                return retVal;
            }
            protected set
            {
                if (value != null) caption = value;
            }
        }
        /// <summary>
        /// Called after both attributes are read, because each fallback needs the other value.
        /// </summary>
        internal void HandleCaptionName()
        {
            if (name == string.Empty)
            {
                if (caption == string.Empty)
                    caption = "Element" + this.id;
                name = caption;
            }
            else
            {
                if (caption == string.Empty)
                    caption = name;
            }
        }
        /// <summary>
        /// Gets or sets information text for the element.
        /// </summary>
        public string Hint
        {
            get;
            set;
        }
        /// <summary>
        /// Gets the hint text (which can be consist of multiple lines) for the element.
        /// </summary>
        /// <returns>Hint text.</returns>
        public virtual string GetHintText()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(Name);
            sb.Append(Hint);

            return sb.ToString();
        }
        /// <summary>
        /// Gets or sets the value of the element.
        /// </summary>
        public string Data
        {
            get
            {
                return GetData();
            }
            set
            {
                // Null is ignored, so SetData implementations never receive null.
                if (value != null)
                    SetData(value);
            }
        }
        public ResultClass HasValidData
        {
            get;
            protected set;
        }
        #endregion

        protected ElementClass()
        {
            // The counter is static and not thread-safe; ids run 1, 2, 3 in creation order.
            ElementCount++;
            id = ElementCount.ToString();
        }
        /// <summary>
        /// Call before loading a new description so ids start again at 1.
        /// </summary>
        public static void ResetElementCounter()
        {
            ElementCount = 0;
        }
    }
}
