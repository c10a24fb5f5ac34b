/*
 * Shows the device's measured values on one page and keeps them current by queuing a new
 * ExtentedMeasuringJobClass on each refresh tick. A finished job triggers a repaint of the page. A
 * failed one stops the polling and closes the dialog.
 */
using MelriNo.Graphic;
using MelriNo.Forms;
using MelriNo.Hsi.Jobs;


namespace MelriNo.Hsi.Device.Forms
{
    public class MeasuredValuesDialogClass : DeviceDialogClass
    {
        private MeasuredValuesPageClass measuredValuesPage;
        private bool refreshData = true;

        public MeasuredValuesDialogClass(string name, DeviceClass device, bool useTimer)
            : base(name,device,useTimer)
        {
            BaseDialog.Form.Text = Texts.MvCaption;
            BaseDialog.Header.Caption = Texts.MvCaption;
           
            measuredValuesPage = new MeasuredValuesPageClass(this);
            BaseDialog.PageBox.Add(measuredValuesPage.Page);
            
            BaseDialog.Footer.InsertStandardButton(FooterButtonEnum.Close);
            BaseDialog.Footer.ButtonClick += FooterButtonClick;

            System.Drawing.Size startSize= new System.Drawing.Size(500,400);
            BaseDialog.StartSize = startSize;
            // Sets how often OnRefresh runs; each run can queue one measuring job.
            SetRefreshInterval(50);
  
        }

        private void FooterButtonClick(FooterClass sender, FooterEventArgs e)
        {
            if(e.Button==FooterButtonEnum.Close)
            {
                BaseDialog.Close();
            }
              
        }

        protected override void OnRefresh()
        {   
            if(refreshData)
            { 
               if(measuredValuesPage!=null)
                { 
                    // Jobs are queued only while the measured-values page is the one on display.
                    if(BaseDialog.PageBox.CurrentPage==measuredValuesPage.Page)
                    { 
                       Schedule(new ExtentedMeasuringJobClass(Device), new ProgressSequenceEnum());
                    }
               }   
            }
        }

        protected override void OnSuccess()
        {   
             if(CurrentJob is ExtentedMeasuringJobClass)
             {      
                 if(measuredValuesPage!=null)
                 {
                     measuredValuesPage.Refresh();
                 }
             }
        }

        protected override void OnError() 
        { 
             // The flag is cleared before Close, so any later refresh tick queues no new job.
             refreshData = false;
             this.Close();
        }     
    }
}
