using System;

namespace MelriNo.Forms {
    /// <summary>
    /// Carries progress state to listeners; the abort request is fixed at construction while value,
    /// text and Finished can be updated.
    /// </summary>
    public class ProgressEventArgs : EventArgs {

        /// <summary>
        /// Gets a value indicating whether [abort requested].
        /// </summary>
        /// <value><c>true</c> if [abort requested]; otherwise, <c>false</c>.</value>
        public bool AbortRequested {
            get {
                return abortRequested;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressEventArgs" /> class.
        /// </summary>
        /// <param name="abortRequested">if set to <c>true</c> [abort requested].</param>
        public ProgressEventArgs(bool abortRequested) {
            this.abortRequested = abortRequested;
        }

        /// <summary>
        /// Gets or sets the progress value.
        /// </summary>
        /// <value>The progress value.</value>
        public double ProgressValue {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the progress text.
        /// </summary>
        /// <value>The progress text.</value>
        public string ProgressText {
            get;
            set;
        }
        
        bool abortRequested;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ProgressEventArgs"/> is finished.
        /// </summary>
        /// <value><c>true</c> if finished; otherwise, <c>false</c>.</value>
        public bool Finished {
            get; set;
            }
        }
}
