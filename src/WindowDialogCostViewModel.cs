/*
 * Holds two dialog view models. WindowDialogCostViewModel carries the texts of a confirm/cancel
 * dialog and turns its close command's parameter into a ButtonResult raised through RequestClose.
 * WindowDialogPayWaitViewModel drives a payment dialog: Setup stores the order and membership,
 * Loaded creates and queries the order, OnRefreshQrCode builds a pay code and waits for the
 * payment to finish or for the order's validity to run out, and Close reports the outcome through
 * RequestClose.
 */
using System;


using ValvaTo.ViewModel;
using ValvaTo.Model;
using Window = System.Windows.Window;
using System.Windows;
using ValvaTo.Helper.Log;
using ValvaTo.Helper;

namespace ValvaTo
{
    public class WindowDialogCostViewModel : NotifyObject
    {
        private string mMessage="";
        /// <summary>
        /// This default text is replaced by whatever the constructor passes, even null.
        /// </summary>
        private string mContent = "请求投屏至本机";
        private string mTitleMsg = "";
        private string _title = "Notification";
        private bool _showCloseButton = false;
        private string _confirmButtonText;//确认文本按钮
        private string _cancelButtonText;//取消文本按钮
        public event Action<ButtonResult> RequestClose;

        /// <param name="title">窗体标题</param>
        /// <param name="message">等待连接时的消息</param>
        /// <param name="content">等待连接时的消息</param>
        /// <param name="buttonConfirmText">确认文本按钮</param>
        /// <param name="buttonCancelText">取消文本按钮</param>
        public WindowDialogCostViewModel(string title, string message, string content, string buttonConfirmText, string buttonCancelText)
        {
            TitleMsg = title;
            Message = message ;
            Content = content ;
            ConfirmButtonText = buttonConfirmText;
            CancelButtonText = buttonCancelText;
            // This reads through the getter, so a null message first falls back to the selected
            // item's name. Title becomes LT("Prompt"), which is "Prompt" itself, only when that
            // name is also null or empty, or when message is "".
            if (string.IsNullOrEmpty(Message))
                Title = LT("Prompt");

            CloseDialogCommand = new Command(CloseDialogCommandHandler);

        }

        public string Message
        {
            get
            {
                // Only null triggers the fallback to MainViewModel's selected item name. An empty
                // string is returned as it is.
                if(mMessage==null)
                {
                    return MainViewModel.Instance.SelectItem?.name;
                }
                else
                {
                    return this.mMessage;
                }
               
            }
            set { this.mMessage = value; this.RaisePropertyChanged("Message"); }
        }

        public string Content
        {
            get
            {
                return this.mContent;
            }
            set { this.mContent = value; this.RaisePropertyChanged("Content"); }
        }

        public string TitleMsg
        {
            get
            {
                return this.mTitleMsg;
            }
            set { this.mTitleMsg = value; this.RaisePropertyChanged("TitleMsg"); }
        }

        public string Title
        {
            get
            {
                return this._title;
            }
            set { this._title = value; this.RaisePropertyChanged("Title"); }
        }

        /// <summary>
        /// 获取或者设置确认按钮中文本
        /// </summary>
        public string ConfirmButtonText
        {
            get
            {
                return this._confirmButtonText;
            }
            set { this._confirmButtonText = value; this.RaisePropertyChanged("ConfirmButtonText"); }
        }

        /// <summary>
        /// 获取或者设置取消按钮中文本
        /// </summary>
        public string CancelButtonText
        {
            get
            {
                return this._cancelButtonText;
            }
            set { this._cancelButtonText = value; this.RaisePropertyChanged("CancelButtonText"); }
        }

        public bool ShowCloseButton
        {
            get
            {
                return this._showCloseButton;
            }
            set { this._showCloseButton = value; this.RaisePropertyChanged("ShowCloseButton"); }
        }



        public Command CloseDialogCommand { get; set; }


        public void CloseDialogCommandHandler(object parameter)
        {
            ButtonResult result = ButtonResult.None;
            // Compares the parameter's text to "true" and "false" case-insensitively. "True" gives
            // Yes, "FALSE" gives No, and null or any other value gives None.
            if (parameter?.ToString().ToLower() == bool.TrueString.ToLower()) result = ButtonResult.Yes;
            else if (parameter?.ToString().ToLower() == bool.FalseString.ToLower()) result = ButtonResult.No;
            this.RaiseRequestClose(result);
        }

        public virtual void RaiseRequestClose(ButtonResult dialogResult)
        {
            // The close request goes out only if some listener has subscribed.
            if (this.RequestClose != null)
                this.RequestClose(dialogResult);
        }

        /// <summary>
        /// The text of a key in the UI's language; the key itself where no translation is kept.
        /// </summary>
        private static string LT(string key)
        {
            return key;
        }

    }


    public class WindowDialogPayWaitViewModel : ViewModelBase, IDialog
    {
        private bool _isTimeOut = false;
        private PayState _payState = PayState.Wait;

        /// <summary>
        /// Progress&lt;int&gt; captures the synchronization context of the thread that builds this
        /// model, so ReportProgress runs there whenever PaymentInProgress reports.
        /// </summary>
        private readonly IProgress<int> _progressIndicator;

        private int _progress;
        private string _stateMsg;

        private string _msgBrush = "#8C8C8C";

        public System.Windows.Media.Imaging.BitmapImage _qrImg;
        private bool _isNeedRefreshed = false;
        private bool _isDisplayLoading = false;
        /// <summary>
        /// Its token is passed to PaymentInProgress. It is cancelled on timeout, and OnReloadOrder
        /// replaces it with a fresh source.
        /// </summary>
        private System.Threading.CancellationTokenSource _cts;

        private OrderDto _orderInfo = null;
        private MemberDto _memberType = null;

        public event Action<bool?, string> RequestClose;
        public (bool? requestResult, string resultMsg) RequestCloseResult;

        public WindowDialogPayWaitViewModel()
        {
            _progressIndicator = new Progress<int>(ReportProgress);
            _cts = new System.Threading.CancellationTokenSource();

            LoadedCommand = new Command(Loaded);

            OnCancelCommand = new Command(OnCancel);
            OnRefreshQrCodeCommand = new Command(OnRefreshQrCode);
            OnReloadOrderCommand = new Command(OnReloadOrder);
        }

        void OnReloadOrder(object obj)
        {
            // Loaded is async void and this call does not wait for it. The flags and the token
            // source are reset while the order calls may still be running.
            Loaded(null);
            this.IsTimeOut = false;
            this.IsDisplayLoading = false;
            _cts = new System.Threading.CancellationTokenSource();
        }

        #region 属性

        public bool IsTimeOut
        {
            get => _isTimeOut;
            set
            {
                _isTimeOut = value;
                RaisePropertyChanged();
            }
        }

        public PayState PayState
        {
            get => _payState;
            set
            {
                _payState = value;
                RaisePropertyChanged();
            }
        }

        public bool InProgressed => PayState == PayState.InProgress;

        public int Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                RaisePropertyChanged();
            }
        }

        public string StateMsg
        {
            get => _stateMsg;
            set
            {
                _stateMsg = value;
                RaisePropertyChanged();
                RaisePropertyChanged("InShowStateMsg");
            }
        }

        public string MsgBrush
        {
            get => _msgBrush;
            set
            {
                _msgBrush = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Has no field of its own. StateMsg's setter raises the change notice for it.
        /// </summary>
        public bool InShowStateMsg => !string.IsNullOrEmpty(_stateMsg);

        public bool IsNeedRefreshed
        {
            get => _isNeedRefreshed;
            set
            {
                _isNeedRefreshed = value;
                RaisePropertyChanged();
            }
        }
        public bool IsDisplayLoading
        {
            get => _isDisplayLoading;
            set
            {
                _isDisplayLoading = value;
                RaisePropertyChanged();
            }
        }

        public string PayTypeName
        {
            get
            {
                // Payment codes 1, 3 and 6 give the first label and codes 2 and 4 give the second.
                // Any other code, or a null order, falls back to the first label, the same mapping
                // PayIcon uses.
                if (_orderInfo?.payment == 3 || _orderInfo?.payment == 6 || _orderInfo?.payment == 1)
                {
                    return "微信";
                }
                else if (_orderInfo?.payment == 4 || _orderInfo?.payment == 2)
                {
                    return "支付宝";
                }
                return "微信";
            }
        }

        public string PayIcon
        {
            get
            {
                if (_orderInfo?.payment == 3 || _orderInfo?.payment == 6 || _orderInfo?.payment == 1)
                {
                    return "/ValvaTo;component/Resource/Images/wechat.png";
                }
                else if (_orderInfo?.payment == 4 || _orderInfo?.payment == 2)
                {
                    return "/ValvaTo;component/Resource/Images/alipay.png";
                }
                return "/ValvaTo;component/Resource/Images/wechat.png";
            }
        }

        public System.Windows.Media.Imaging.BitmapImage QrImg
        {
            get => _qrImg;
            set
            {
                _qrImg = value;
                RaisePropertyChanged();
            }
        }

        public double? PayPrice
        {
            get
            {
                // favorablePrice is divided by 100, so 1990 gives 19.9, and a null membership
                // gives 0.
                var per = _memberType?.favorablePrice ?? 0;

                return per / 100.0;
            }
        }
        #endregion

        #region 命令

        public System.Windows.Input.ICommand LoadedCommand { get; private set; }
        public System.Windows.Input.ICommand OnCancelCommand { get; private set; }
        public System.Windows.Input.ICommand OnRefreshQrCodeCommand { get; private set; }
        public System.Windows.Input.ICommand OnReloadOrderCommand { get; private set; }

        #endregion

        #region 方法

        public void ReportProgress(int value)
        {
            Progress = value;
        }

        /// <summary>
        /// Must run before anything that uses _orderInfo. It announces the changed label and price,
        /// then starts creating the order.
        /// </summary>
        public void Setup(OrderDto orderInfo, MemberDto memberInfo)
        {
            _orderInfo = orderInfo;
            _memberType = memberInfo;
            RaisePropertyChanged(nameof(PayTypeName));
            RaisePropertyChanged(nameof(PayPrice));
            Loaded(null);
        }

        public async void Loaded(object sender)
        {
            try
            {

                var userSetting = Services.SettingsService.Instance.GetUserSettings();

                // The user's token and id are copied into the order before it is created. The
                // order number, wechatMpPay data and validity in minutes are then copied back from
                // the result.
                _orderInfo.userToken = userSetting.UserToken;
                _orderInfo.userId = userSetting.UserId;

                var orderInfoResult = await Services.OrderService.Instance.CreateOrder(_orderInfo);

                _orderInfo.orderNo = orderInfoResult.Data.orderNo;
                _orderInfo.wechatMpPay = orderInfoResult.Data.wechatMpPay;
                _orderInfo.validity = orderInfoResult.Data.validity;

                var queryOrderResult = await Services.OrderService.Instance.QueryOrder(_orderInfo);

                OnRefreshQrCode(null);
            }
            catch (Exception ex)
            {
                // Any failure in reading the settings, creating the order or querying it leaves
                // the dialog in the refresh state with the red error message.
                IsNeedRefreshed = true;
                IsDisplayLoading = false;
                StateMsg = "二维码生成失败，请检查网络";
                MsgBrush = "#EB5757";
            }

        }

        public async void OnCancel(object sender)
        {
            // While a payment is pending, cancelling only asks the service to cancel the order and
            // leaves the dialog open. Otherwise the dialog closes at once with a null result and
            // an empty message.
            if (PayState == PayState.InProgress)
            {
                await Services.OrderService.Instance.CancelOrder(_orderInfo);
                return;
            }
            Close(null, "");
        }

        public async void OnRefreshQrCode(object sender)
        {
            ValvaTo.ViewModel.Settings.MemberViewModel.Instance.ActionHY1009();


            // Switches to the loading state before building the code, which also clears a previous
            // timeout or refresh state.
            this.IsTimeOut = false;
            this.IsNeedRefreshed = false;
            this.IsDisplayLoading = true;
            this.StateMsg = "二维码加载中，请稍后";
            this.MsgBrush = "#8C8C8C";

            System.Windows.Media.Imaging.BitmapImage qrCode;
            // Code 6 builds the image synchronously from the order's wechatMpPay data. Every other
            // code awaits a build from the whole order.
            if (_orderInfo.payment == 6)
            {//微信小程序支付
                qrCode = Services.OrderService.Instance.BuildPayCode(_orderInfo.wechatMpPay);
            }
            else
            {
                qrCode = await Services.OrderService.Instance.BuildPayCode(_orderInfo);
            }

            // Without an image the dialog offers a refresh, and PayState stays as it was.
            if (qrCode is null)
            {
                this.IsNeedRefreshed = true;
                this.IsDisplayLoading = false;
                this.StateMsg = "二维码生成失败，请检查网络";
                this.MsgBrush = "#EB5757";
                return;
            }

            this.QrImg = qrCode;

            this.IsDisplayLoading = false;
            this.IsNeedRefreshed = false;
            this.StateMsg = "请在5:00内完成支付";
            this.MsgBrush = "#8C8C8C";
            this.PayState = PayState.InProgress;

            try
            {
                // WaitAsync throws TimeoutException after validity minutes, so validity 5 means
                // five minutes. Wait and InProgress results leave the dialog open.
                var payResult = await Services.OrderService.Instance.PaymentInProgress(_orderInfo, _progressIndicator, _cts.Token)
                                .WaitAsync(TimeSpan.FromMinutes(_orderInfo.validity));
                switch (payResult.state)
                {
                    case PayState.Canceled:
                        ValvaTo.ViewModel.Settings.MemberViewModel.Instance.ActionHY1010();
                        Close(false, "支付已取消");
                        break;
                    case PayState.Finished:
                        ValvaTo.ViewModel.Settings.MemberViewModel.Instance.ActionHY1013();
                        Close(true, "支付成功");
                        break;
                    case PayState.Error:
                        ValvaTo.ViewModel.Settings.MemberViewModel.Instance.ActionHY1010();
                        Close(false, "支付失败，请重试");
                        break;
                    case PayState.Wait:
                    case PayState.InProgress:
                        break;
                }
            }
            catch (TimeoutException toe)
            {
                // Shows the timeout view and cancels the still-running payment wait through the
                // token.
                IsTimeOut = true;
                _cts?.Cancel();
            }

            // Whatever the outcome, even after Close, PayState returns to Wait and the message
            // clears, so a later cancel closes the dialog instead of cancelling the order.
            PayState = PayState.Wait;
            StateMsg = string.Empty;
        }

        private void Close(bool? requestResult, string msg)
        {
            //1015 正常关闭支付 含成功失败  状态|失败提示语
            ValvaTo.ViewModel.Settings.MemberViewModel.Instance.ActionHY1015();
            // ActionHY1015 runs on every close, before listeners receive the result and the
            // message.
            RequestClose?.Invoke(requestResult, msg);
        }

        #endregion
    }
}
