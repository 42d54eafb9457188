/*
 * Designer-style component with no behaviour of its own. It creates an inner Container in
 * InitializeComponent and disposes it with itself.
 */
namespace BrareLia.BizLogic.WizardBase.MultiChannel
{
    public class ComChannel : System.ComponentModel.Component
    {
        private System.ComponentModel.IContainer components = null;


        public ComChannel()
        {
            InitializeComponent();
        }

        public ComChannel(System.ComponentModel.IContainer container)
        {
            // Adding itself to the given container means that container disposes this component
            // when it is disposed. A null container throws here.
            container.Add(this);

            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // The inner container is released only on explicit disposal (disposing true), not on
            // the finalizer path.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
