/*
 * Backs the membership purchase screen: it loads the logged-in account and the PC and TV product
 * lists, lets the user pick a plan, and runs the order and payment dialogs. Setup fills both
 * product lists, and checking PC or TV copies one list into MemberTypes and selects its first
 * entry. Each selection sends an HY1002 report through LudpService. OnCreateOrder confirms the
 * agreement, sends reports, builds a PC or TV OrderDto, shows the pay-wait dialog and then
 * re-verifies membership on success. The HY helpers build their payloads from LudpHYFrom, the
 * selected member type and the payment of SendOrder.
 */
using System;
using CommunityToolkit.Mvvm.Messaging;
using log4net;
using ValvaTo.Enums;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.Services;
using ValvaTo.View.Dialog;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;

namespace ValvaTo.ViewModel.Settings;

public class MemberViewModel : ViewModelBase
{
    #region Variables

    /// <summary>
    /// Reads OrderService.Instance again on every access instead of keeping its own copy.
    /// </summary>
    private OrderService _orderService => OrderService.Instance;
    private static MemberViewModel instance;

    public AccountDto _account = null;
    public List<MemberDto> _memberTypes;
    public List<MemberDto> _pcmemberTypes;
    public List<MemberDto> _tvmemberTypes;
    public MemberDto _selectedMemberType = null;
    public OrderDto _sendOrder = null;
    public bool _isAgreement = false;

    #endregion

    #region Property

    /// <summary>
    /// Created on the first read; the constructor is public, so other instances can still exist
    /// alongside this one.
    /// </summary>
    public static MemberViewModel Instance
    {
        get
        {
            if (instance == null) instance = new MemberViewModel();
            return instance;
        }
    }

    public AccountDto Account
    {
        get => _account;
        // UserName, IsMember, HeadPortrait1Path and MemberExpirationDate are all computed from
        // _account, so each gets its own change notification here.
        set
        {
            _account = value;
            RaisePropertyChanged("Account");
            RaisePropertyChanged("UserName");
            RaisePropertyChanged("IsMember");
            RaisePropertyChanged("HeadPortrait1Path");
            RaisePropertyChanged("MemberExpirationDate");
        }
    }

    /// <summary>
    /// An empty alias shows a prompt to set a nickname; a null account gives null, because null is
    /// not equal to string.Empty.
    /// </summary>
    public string UserName => _account?.alias == string.Empty ? "请设置昵称" : _account?.alias;
    public string HeadPortrait1Path => _account?.avatar;
    /// <summary>
    /// Only the exact value 1 counts as a member; a null account gives false.
    /// </summary>
    public bool IsMember => _account?.isMember == 1;
    public string MemberExpirationDate => IsMember ? $"有效期至：{_account?.memberExpirationDate}" : "未开通会员，无法享受会员权益";

    public List<MemberDto> MemberTypes
    {
        get => _memberTypes;
        set
        {
            _memberTypes = value;
            RaisePropertyChanged("MemberTypes");
        }
    }
    public List<MemberDto> PCMemberTypes
    {
        get => _pcmemberTypes;
        set
        {
            _pcmemberTypes = value;
            RaisePropertyChanged("PCMemberTypes");
        }
    }
    public List<MemberDto> TVMemberTypes
    {
        get => _tvmemberTypes;
        set
        {
            _tvmemberTypes = value;
            RaisePropertyChanged("TVMemberTypes");
        }
    }

    public MemberDto SelectedMemberType
    {
        get => _selectedMemberType;
        // Every assignment sends HY1002, including the ones made by TVCheck and PCCheck and an
        // assignment of null.
        set
        {
            _selectedMemberType = value;
            RaisePropertyChanged("SelectedMemberType");
            SendLudpHY1002();
        }
    }

    public OrderDto SendOrder
    {
        get => _sendOrder;
        set
        {
            _sendOrder = value;
            RaisePropertyChanged("SendOrder");
        }
    }

    public bool IsAgreement
    {
        get => _isAgreement;
        set
        {
            _isAgreement = value;
            RaisePropertyChanged("IsAgreement");
        }
    }

    public string LudpHYFrom { get; set; }
    private bool m_TVCheck;
    public bool TVCheck
    {
        get => m_TVCheck;
        // Setting true expects TVMemberTypes to be loaded by Setup; it swaps that list in and
        // selects its first entry, which sends HY1002. Setting false changes only the flag.
        set
        {
            m_TVCheck = value;
            if (m_TVCheck)
            {
                this.MemberTypes = this.TVMemberTypes;
                this.SelectedMemberType = this.MemberTypes.FirstOrDefault();
            }
            this.RaisePropertyChanged("TVCheck");
        }
    }
    private bool m_PCCheck;
    public bool PCCheck
    {
        get => m_PCCheck;
        set
        {
            m_PCCheck = value;
            if (PCCheck)
            {
                this.MemberTypes = this.PCMemberTypes;
                this.SelectedMemberType = this.MemberTypes.FirstOrDefault();
            }
            this.RaisePropertyChanged("PCCheck");
        }
    }

    #endregion

    #region Commands

    public ICommand OnBackCommand { get; private set; }
    public ICommand OnCreateOrderCommand { get; private set; }
    public ICommand OnAgreementCommand { get; private set; }
    #endregion

    #region   ctor

    public MemberViewModel()
    {

        InitCommands();
    }

    private string m_PCDesc;
    public string PCDesc
    {
        get => m_PCDesc;
        set
        {
            m_PCDesc = value;
            this.RaisePropertyChanged(nameof(this.PCDesc));
        }
    }
    private string m_TVDesc;
    public string TVDesc
    {
        get => m_TVDesc;
        set
        {
            m_TVDesc = value;
            this.RaisePropertyChanged(nameof(this.TVDesc));
        }
    }

    /// <summary>
    /// Runs as async void, so the caller keeps going before the product lists arrive. Both checks
    /// are reset first, so the tab chosen at the end starts from a known state.
    /// </summary>
    public async void Setup(string type)
    {
        this.TVCheck = false;
        this.PCCheck = false;
        this.Account = AppService.Instance.LoginService.Account;
        var result = await _orderService.GetMemberProduct(_account);
        // On failure a toast is shown and the lists from any earlier call remain in place.
        if (!result.Success || result.Data == null)
        {
            MainViewModel.Instance.SetTostMsg("获取会员套餐失败，请重试", false);
            return;
        }
        var pcInfo = result.Data.Where(p => p.productCategory == "product_pc").FirstOrDefault();
        var tvInfo = result.Data.Where(p => p.productCategory == "product_tv").FirstOrDefault();
        // Sorting by validity in descending order puts the longest plan first, and it becomes the
        // default selection; validities 30, 365 and 90 are ordered 365, 90, 30.
        this.PCMemberTypes = pcInfo.products.OrderByDescending(p => p.validity).ToList();
        this.TVMemberTypes = tvInfo.products.OrderByDescending(p => p.validity).ToList();
        this.PCDesc = pcInfo.productDesc;
        this.TVDesc = tvInfo.productDesc;
        // The TV tab opens only when the account has members and type is "TV"; in every other case
        // the PC tab opens.
        if (Account.members != null && Account.members.Count > 0)
        {
            if (type == "TV")
            {
                this.TVCheck = true;
            }
            else
            {
                this.PCCheck = true;
            }
        }
        else
        {
            if(!PCCheck && !TVCheck)
            {
                this.PCCheck = true;
            }
        }
        LudpService.Instance.ActionHY1001("2", Account.isMember == 1 ? "yes" : "no");
    }
    #endregion

    #region -- Private Methods --

    /// <summary>
    /// None of the commands has a CanExecute predicate, so all of them are always enabled.
    /// </summary>
    private void InitCommands()
    {
        OnBackCommand = new Command(OnBack);
        OnCreateOrderCommand = new Command(OnCreateOrder);
        OnAgreementCommand = new Command(OnAgreement);
    }
    private void OnAgreement(object obj)
    {
        // Shell execution hands the agreement document to the system's default handler.
        Process.Start(new ProcessStartInfo
        {
            FileName = "https://docs.example/ValvaTo/res/user/ValvaTo%20Membership%20Agreement.pdf",
            UseShellExecute = true
        });
    }
    private async void OnCreateOrder(object obj)
    {
        if (_account == null) return;
        if (_selectedMemberType == null) return;
        // Without prior consent, a confirm dialog is shown; declining stops here, and accepting
        // sets IsAgreement so later orders on this instance skip the dialog.
        if (!_isAgreement)
        {
            var subWnd = new WindowDialogHaveClose("确认开通", "请您阅读并同意《付费会员服务协议》", "继续开通", "");

            (subWnd.DataContext as WindowDialogYesOrNoViewModel).RequestClose += r => {
                subWnd.Close();
            };
            subWnd.ShowShadeDialog();
            if (!subWnd.RequestCloseResult)
            {
                return;
            }
            IsAgreement = true;
        }
        // HY1003 and HY1004 are sent for both platforms before any order exists.
        this.ActionHY1003();
        this.ActionHY1004();
        // The PC order is null when the pay-mode dialog is dismissed, and in that case nothing
        // more happens. HY1006 and HY1007 are sent only on this path.
        if (PCCheck)
        {
            SendOrder = MakePCMemberOrder();
            if (SendOrder == null)
            {
                return;
            }
            this.ActionHY1006(SendOrder.payment);
            this.ActionHY1007(SendOrder.payment);
        }
        else
        {
            SendOrder = MakeTVMemberOrder();
        }

        var wnd = new WindowDialogPayWaitView();
        (wnd.DataContext as WindowDialogPayWaitViewModel).Setup(SendOrder, _selectedMemberType);
        wnd.ShowDialog();
        // A null result means the wait dialog closed without an outcome, so no message is shown.
        if (!wnd.RequestCloseResult.result.HasValue)
        {
            return;
        }
        MessageBoxDialog messageBoxDialog = new MessageBoxDialog(wnd.RequestCloseResult.msg, true, wnd.RequestCloseResult.result);
        messageBoxDialog.ShowDialog();
        // After a successful payment the account is fetched again, and the Account setter
        // refreshes every membership property.
        if (wnd.RequestCloseResult.result == true)
        {
            Account = await AppService.Instance.LoginService.VerifyMember();
        }
    }

    /// <summary>
    /// A EVRITRA login asks for the pay mode: true gives payment 3 and false gives 4. Any other
    /// login always uses payment 6 on the galrora channel with the userId.
    /// </summary>
    public OrderDto MakePCMemberOrder()
    {
        if (AppService.Instance.LoginService.LoginType == LoginType.EVRITRA)
        {
            var wnd = new WindowDialogPayMode("", "", "", "");
            (wnd.DataContext as WindowDialogYesOrNoViewModel).ContentAlign = System.Windows.TextAlignment.Center;
            (wnd.DataContext as WindowDialogYesOrNoViewModel).RequestClose += r => {
                wnd.Close();
            };
            wnd.ShowShadeDialog();
            // A dialog closed without a choice cancels the order.
            if (!wnd.RequestCloseResult.HasValue) return null;
            var paymodeorder = new OrderDto()
            {
                memberId = _selectedMemberType.memberId,
                evritraAppId = _account.evritraAppId,
                evritraUserId = _account.evritraUserId,
                evritraUserToken = _account.evritraUserToken,
                payment = wnd.RequestCloseResult.Value ? 3 : 4,
                payChannel = PayChannel.evritra
            };
            return paymodeorder;
        }
        else
        {
            var paymodeorder = new OrderDto()
            {
                memberId = _selectedMemberType.memberId,
                userId = Account.userId,
                payment = 6,
                payChannel = PayChannel.galrora,
            };
            return paymodeorder;
        }
    }
    /// <summary>
    /// This always uses payment 6 on the galrora channel, while still filling in the evritra
    /// credentials.
    /// </summary>
    public OrderDto MakeTVMemberOrder()
    {
        var order = new OrderDto()
        {
            memberId = _selectedMemberType.memberId,
            evritraAppId = _account.evritraAppId,
            evritraUserId = _account.evritraUserId,
            evritraUserToken = _account.evritraUserToken,
            payment = 6,
            payChannel = PayChannel.galrora
        };
        return order;
    }
    public void OnBack(object sender)
    {
        // VerifyMember is not awaited, so the navigation message goes out before the check
        // finishes.
        AppService.Instance.LoginService.VerifyMember();
        WeakReferenceMessenger.Default.Send(new CloseSubViewEventHandle { NavigateTo = ChildPage.Setting });
    }

    /// <summary>
    /// Codes "1", "2" and "3" map to month, season and year, while any other or null code leaves
    /// the type empty. Values are inserted without quotes: with LudpHYFrom 3 and code "2" the
    /// result is {"from":3, "type":season}.
    /// </summary>
    private string GetJsonDataFromType()
    {
        var memberType = "";
        switch (this.SelectedMemberType?.memberType)
        {
            case "1": memberType = $"month"; break;
            case "2": memberType = $"season"; break;
            case "3": memberType = $"year"; break;
        }

        var jsonData =
          "{\"from\":" + $"{LudpHYFrom}" + ", \"type\":" + $"{memberType}" + "}";

        return jsonData;
    }
    /// <summary>
    /// The same as GetJsonDataFromType plus a payment field holding the given text unchanged.
    /// </summary>
    private string GetJsonDataFromTypePayment(string payment)
    {
        var memberType = "";
        switch (this.SelectedMemberType?.memberType)
        {
            case "1": memberType = $"month"; break;
            case "2": memberType = $"season"; break;
            case "3": memberType = $"year"; break;
        }

        var jsonData =
          "{\"from\":" + $"{LudpHYFrom}" + ", \"type\":" + $"{memberType}" + ", \"payment\":" + $"{payment}" + "}";

        return jsonData;
    }

    /// <summary>
    /// Reads SendOrder.payment, so SendOrder must already be set. Payment 4 gives Alipay, and every
    /// other payment, 3 and 6 included, gives wx.
    /// </summary>
    private string GetJsonDataFromSourceType()
    {
        var payment = this.SendOrder.payment;
        string source = "wx";
        switch (payment)
        {
            case 3: source = $"wx"; break;
            case 4: source = $"Alipay"; break;
        }

        var memberType = "";
        switch (this.SelectedMemberType?.memberType)
        {
            case "1": memberType = $"month"; break;
            case "2": memberType = $"season"; break;
            case "3": memberType = $"year"; break;
        }

        var jsonData =
          "{\"from\":" + $"{LudpHYFrom}" + ", \"Source\":" + $"{source}" + ", \"type\":" + $"{memberType}" + "}";

        return jsonData;
    }
    private void SendLudpHY1002()
    {
        var jsonData = this.GetJsonDataFromType();
        LudpService.Instance.ActionHY1002(jsonData);
    }
    private void ActionHY1003()
    {
        var jsonData = this.GetJsonDataFromType();
        LudpService.Instance.ActionHY1003(jsonData);
    }
    private void ActionHY1004()
    {
        var jsonData = this.GetJsonDataFromType();
        LudpService.Instance.ActionHY1004(jsonData);
    }
    /// <summary>
    /// Unlike the reports after it, this one does not check SelectedMemberType, so the type field
    /// is left empty when nothing is selected.
    /// </summary>
    public void ActionHY1005()
    {
        var jsonData = this.GetJsonDataFromType();
        LudpService.Instance.ActionHY1005(jsonData);
    }
    /// <summary>
    /// Passes the source name rather than the number as the payment field: 4 gives Alipay, anything
    /// else gives wx.
    /// </summary>
    private void ActionHY1006(int payment)
    {
        string source = "wx";
        switch (payment)
        {
            case 3: source = $"wx"; break;
            case 4: source = $"Alipay"; break;
        }

        var jsonData = GetJsonDataFromTypePayment(source);
        LudpService.Instance.ActionHY1006(jsonData);
    }
    /// <summary>
    /// The payload's source comes from SendOrder through GetJsonDataFromSourceType, not from the
    /// payment argument.
    /// </summary>
    public void ActionHY1007(int payment)
    {
        if (SelectedMemberType == null) return;
        var payData = this.GetJsonDataFromSourceType();
        LudpService.Instance.ActionHY1007(payData);
    }
    /// <summary>
    /// HY1008 through HY1015 share this shape: they do nothing when no plan is selected, and
    /// otherwise send the from, source and type payload to the LudpService method of the same
    /// number.
    /// </summary>
    public void ActionHY1008()
    {
        if (SelectedMemberType == null) return;
        var payData = this.GetJsonDataFromSourceType();
        LudpService.Instance.ActionHY1008(payData);
    }
    public void ActionHY1009()
    {
        if (SelectedMemberType == null) return;
        var payData = this.GetJsonDataFromSourceType();
        LudpService.Instance.ActionHY1009(payData);
    }
    public void ActionHY1010()
    {
        if (SelectedMemberType == null) return;
        var payData = this.GetJsonDataFromSourceType();
        LudpService.Instance.ActionHY1010(payData);
    }
    public void ActionHY1011()
    {
        if (SelectedMemberType == null) return;
        var payData = this.GetJsonDataFromSourceType();
        LudpService.Instance.ActionHY1011(payData);
    }
    public void ActionHY1012()
    {
        if (SelectedMemberType == null) return;
        var payData = this.GetJsonDataFromSourceType();
        LudpService.Instance.ActionHY1012(payData);
    }
    public void ActionHY1013()
    {
        if (SelectedMemberType == null) return;
        var payData = this.GetJsonDataFromSourceType();
        LudpService.Instance.ActionHY1013(payData);
    }
    public void ActionHY1014()
    {
        if (SelectedMemberType == null) return;
        var payData = this.GetJsonDataFromSourceType();
        LudpService.Instance.ActionHY1014(payData);
    }
    public void ActionHY1015()
    {
        if (SelectedMemberType == null) return;
        var payData = this.GetJsonDataFromSourceType();
        LudpService.Instance.ActionHY1015(payData);
    }
    #endregion
}
