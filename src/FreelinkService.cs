/*
 * Wraps one native SDK instance, created in the constructor and reached through a lazily created
 * singleton. UI requests become P/Invoke calls on FreelinkPlus, and native callbacks become .NET
 * events. IntFreeLink must run first: it builds the callback delegates, keeps them in fields and
 * hands them to the SDK, and SdkStartBroadcast and SdkRecvCmdByUI later reuse those same
 * delegates. StartConnectDevice, SdkDisconnetDevice and SdkStartBroadcast run the native call on a
 * pool task, then wait up to a timeout while holding the shared asyncLock, so their waits happen
 * one at a time. The flags IsInt, IsWatcher, Broadcast and airPlayStart make repeated start or
 * stop calls return early.
 */
using Newtonsoft.Json;
using ValvaTo.Enums;
using ValvaTo.Helper;
using ValvaTo.Model;
using ValvaTo.Model.EventHandles;
using ValvaTo.Services;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Windows.Devices.Radios;
using static ValvaTo.FreelinkPlus;

namespace ValvaTo 
{
    public class FreelinkService
    {
        /// <summary>
        /// Window handle passed to SdkInitFreeLink. It is static and is read only during
        /// IntFreeLink, so it must be assigned before that call; changing it later is not passed on
        /// to the SDK.
        /// </summary>
        public static IntPtr hWnd = IntPtr.Zero;

        /// <summary>
        /// Created on first read of Instance without locking. The constructor is also public, so
        /// any other `new FreelinkService()` gets its own native instance and its own flags.
        /// </summary>
        private static FreelinkService mInstance = null;
        public static FreelinkService Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new FreelinkService();
                }
                return mInstance;
            }
        }

        /// <summary>
        /// Each callback delegate is kept in a field so it stays reachable while the SDK holds its
        /// function pointer. A delegate held only in a local could be garbage-collected, and the
        /// SDK would then call through a dangling pointer.
        /// </summary>
        private ResponseMsg callbackResponseMsg;
        private FunDeviceInfo callbackFunDeviceInfo;
        private RecvUserData callbackRecvUserData;
        private BluetoothData callbackBluetoothData;
        private RecvBleCmd callbackBleCmd;
        private RecvBleData callbackBleData;
        private RecvCmdByUIReCall callbackCmdByUI;

        public event EventHandler<string> EventDeviceRefreshed;
        public event EventHandler<string> EventDeviceStatusRefreshed;
        public event EventHandler<string> EventBlueAndWifi;

        public event EventHandler<ReceiveUserDateEventArgs> EventRecvUserData;
        public event EventHandler<byte[]> EventBluetoothData;

        public event EventHandler<RecvBleEventArgs> EventRecvBleCmd;
        public event EventHandler<RecvBleEventArgs> EventRecvBleData;

        public event EventHandler<RecvCmdByUIEventArgs> EventRecvCmdByUI;

        /// <summary>
        /// Set at the end of IntFreeLink whatever code the SDK returned, so a second IntFreeLink on
        /// the same object does nothing.
        /// </summary>
        public bool IsInt { get; set; } = false;
        public bool IsWatcher { get; set; } = false;
        /// <summary>
        /// Set inside SdkStartBroadcast's pool task and cleared only by SdkStopBroadcast. While it
        /// is true, a new start never reaches the SDK.
        /// </summary>
        public bool Broadcast { get; set; } = false;

        // ========Sdk实例==========
        private IntPtr mSdkInstance = IntPtr.Zero;
        public FreelinkService()
        {
            // Every later call passes this handle, so the native instance exists before
            // initialisation and for the whole life of the object.
            mSdkInstance = SdkCreateInstance();
        }

        public int GetIsBleSurpport()
        {
            return FreelinkPlus.SdkGetIsBleSurpport(mSdkInstance);
        }

        public void IntFreeLink(Action<int> initResult, string version)
        {
            if (IsInt)
            {
                return;
            }

            // The response handler is registered twice: here for the Bluetooth and Wi-Fi check
            // result, and again as the first callback of SdkInitFreeLink. Both routes raise
            // EventDeviceStatusRefreshed.
            callbackResponseMsg = new ResponseMsg(callbackResponseMsgHandler);
            FreelinkPlus.SdkSetCheckBlueAndWifiResult(mSdkInstance, callbackResponseMsg);
            callbackFunDeviceInfo = new FunDeviceInfo(callbackFunDeviceInfoHandler);
            callbackRecvUserData = new RecvUserData(callbackFunRecvUserDataHandler);
            callbackBluetoothData = new BluetoothData(callbackRecvBluetoothData);
            // The BLE and UI-command delegates are not given to the SDK here. SdkStartBroadcast
            // and SdkRecvCmdByUI pass them later, and before this method has run they pass null.
            callbackBleCmd = new RecvBleCmd(CallbackRecvBleCmdHandler);
            callbackBleData = new RecvBleData(CallbackRecvBleDataHandler);
            callbackCmdByUI = new RecvCmdByUIReCall(callbackRecvCmdByUIHandler);
            LogHelper.Info("SdkInitFreeLink---start");
			AppService.Instance.TraceWriteline("SdkInitFreeLink--------------------start");
			// Runs synchronously on the caller's thread, and version is forwarded exactly as
			// given.
			int result = FreelinkPlus.SdkInitFreeLink(mSdkInstance, hWnd, callbackResponseMsg, callbackFunDeviceInfo, callbackRecvUserData, version, callbackBluetoothData);
			AppService.Instance.TraceWriteline("SdkInitFreeLink---------------------end--");
			LogHelper.Info("SdkInitFreeLink---end--" + result.ToString());
            // initResult receives the raw SDK code. A null callback is simply skipped, and IsInt
            // is set afterwards either way.
            initResult?.Invoke(result);
            IsInt = true;
        }

        public int SdkDestorySmlInterface()
        {
            // Synchronous, and returns the native destroy code. IsInt is left unchanged, so
            // IntFreeLink on this object still returns early afterwards.
            LogHelper.Info($"SdkDestorySmlInterface---");
			AppService.Instance.TraceWriteline($"SdkDestorySmlInterface---");
			System.Console.WriteLine($"SdkDestorySmlInterface---");

            return FreelinkPlus.SdkDestorySmlInterface(mSdkInstance);
        }

        public Task<int> SdkDestorySmlInterfaceAsync()
        {
            // RunContinuationsAsynchronously keeps the code awaiting this task from running inline
            // on the pool thread inside TrySetResult.
            TaskCompletionSource<int> ts = new TaskCompletionSource<int>(TaskCreationOptions.RunContinuationsAsynchronously);
            // There is no timeout, unlike the connect and disconnect wrappers: the task completes
            // only when the native destroy returns.
            Task.Run(() =>
            {
                int result = SdkDestorySmlInterface();
                ts.TrySetResult(result);
            });
            return ts.Task;
        }

        /// <summary>
        /// Start and stop are sent only when the state actually changes, so repeated calls with the
        /// same value do nothing. The logged result is always 0, because it is logged before the
        /// call.
        /// </summary>
        public void IntWatcher(bool isWatcher)
        {
            int result = 0;
            if (isWatcher)
            {
                if (!IsWatcher)
                {
                    LogHelper.Info("SdkStartWatcher---" + result);
					AppService.Instance.TraceWriteline("SdkStartWatcher---" + result);
					System.Console.WriteLine("SdkStartWatcher---" + result);
					result = FreelinkPlus.SdkStartWatcher(mSdkInstance);
                    IsWatcher = true;
                }
            }
            else
            {
                if (IsWatcher)
                {
                    LogHelper.Info("SdkStopWatcher---" + result);
					AppService.Instance.TraceWriteline("SdkStopWatcher---" + result);
					System.Console.WriteLine("SdkStopWatcher---" + result);
					result = FreelinkPlus.SdkStopWatcher(mSdkInstance);
                    IsWatcher = false;
                }
            }
        }

        /// <summary>
        /// Resolves to 0 once the native call finishes or once 2000 ms pass, whichever is first.
        /// The SDK's own result is written only to the log.
        /// </summary>
        public async Task<int> StartConnectDevice(string deviceData)
		{
            var connectCTS = new TaskCompletionSource<int>();
            // The native call starts on a pool task before asyncLock is taken. The lock therefore
            // orders only the waits, not the SDK calls themselves.
            _ = Task.Run(async () => {
				AppService.Instance.TraceWriteline($"send--to---SDK---------StartConnectDevice()---{deviceData}");
				System.Console.WriteLine($"send--to---SDK---------StartConnectDevice()---{deviceData}");
                LogHelper.Info($"begin send--to---SDK---------StartConnectDevice()---{deviceData}");
                int result = -1;
                
                result = FreelinkPlus.SdkStartConnectDevice(mSdkInstance, deviceData);
                LogHelper.Info($"finish send--to---SDK---------StartConnectDevice()---{result.ToString()}");
                connectCTS.TrySetResult(result);

            });
			AppService.Instance.TraceWriteline($"占用锁send--to---SDK---------StartConnectDevice()---{deviceData}");
            // asyncLock is shared with SdkDisconnetDevice and SdkStartBroadcast. A caller queued
            // behind another may find its own call already done, and then WhenAny returns at once.
            using (await asyncLock.LoackAsync())
            {
                // Example: if the SDK returns after 500 ms, the success branch is logged. If it
                // takes 3 s, the delay wins, and the native call keeps running in the background.
                var finalTask = await Task.WhenAny(connectCTS.Task, Task.Delay(2000));
                if (finalTask == connectCTS.Task)
                {
                    LogHelper.Info($"finish send--to---SDK---------StartConnectDevice()---调用成功");
                }
                else
                {
                    LogHelper.Info($"finish send--to---SDK---------StartConnectDevice()---调用超时");
                }
                return 0;
            }
		}

		/// <summary>
		/// timeOutSeconds goes straight to Task.Delay, so it counts milliseconds; the default 2000
		/// waits two seconds. The method returns 0 when the native call ends in time and -10 on
		/// timeout; the SDK result itself is only logged.
		/// </summary>
		public async Task<int> SdkDisconnetDevice(int socketId, int state = 0, int timeOutSeconds = 2000)
		{
            var disconnectCTS = new TaskCompletionSource<int>();
            _ = Task.Run(() => {
				AppService.Instance.TraceWriteline($"Begin send--to---SDK---------SdkDisconnetDevice,SocketId:{socketId}");
				System.Console.WriteLine($"send--to---SDK---------SdkDisconnetDevice()");
                LogHelper.Info($"Begin send--to---SDK---------SdkDisconnetDevice,SocketId:{socketId}");
                int result = -1;
				
                // In the native call, state comes before socketId, the reverse of this method's
                // parameter order.
                result = FreelinkPlus.SdkDisconnetDevice(mSdkInstance, state, socketId);
                AppService.Instance.TraceWriteline($"Finish send--to---SDK---------SdkDisconnetDevice,SocketId:{socketId}, Result:{result}");
                LogHelper.Info($"Finish send--to---SDK---------SdkDisconnetDevice,SocketId:{socketId}, Result:{result}");
                disconnectCTS.TrySetResult(result);
			});
            AppService.Instance.TraceWriteline("取消连接占用锁");
            using (await asyncLock.LoackAsync())
            {
                var finalTask = await Task.WhenAny(disconnectCTS.Task, Task.Delay(timeOutSeconds));
                AppService.Instance.TraceWriteline("取消连接释放");
                if (finalTask == disconnectCTS.Task)
                {
                    return 0;
                }
				else {
                    return -10;
                }
            }
		}

		/// <summary>
		/// Synchronous: blocks the caller until the SDK returns, then passes the SDK's code back
		/// unchanged.
		/// </summary>
		public int StartMirror(string deviceData)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------StartMirror()---{deviceData}");
			System.Console.WriteLine($"send--to---SDK---------StartMirror()---{deviceData}");
			LogHelper.Info($"send--to---SDK---------StartMirror()---{deviceData}");
			return FreelinkPlus.StartMirror(mSdkInstance, deviceData);
		}

		public int DisconnetMirror(string deviceData, int socketId)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------DisconnetMirror(){deviceData}");
			System.Console.WriteLine($"send--to---SDK---------DisconnetMirror(){deviceData}");
			LogHelper.Info($"send--to---SDK---------DisconnetMirror(){deviceData}");
			return FreelinkPlus.DisconnetMirror(mSdkInstance, deviceData, socketId);
        }

        public int StartPairDevice(string deviceData) {
            AppService.Instance.TraceWriteline($"send--to---SDK---------StartPairDevice()---{deviceData}");
            System.Console.WriteLine($"send--to---SDK---------StartPairDevice()---{deviceData}");
            LogHelper.Info($"send--to---SDK---------StartPairDevice()---{deviceData}");
            return FreelinkPlus.StartPairDevice(mSdkInstance, deviceData);
        }

        /// <summary>
        /// Forwarded directly, with no logging, unlike the neighbouring wrappers.
        /// </summary>
        public void AcceptFileTransfer(int bAccept, string deviceData)
		{
			FreelinkPlus.AcceptFileTransfer(mSdkInstance, bAccept, deviceData);
		}

		public void StartFileTransfer(string deviceData)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------StartFileTransfer()---{deviceData}");
			System.Console.WriteLine($"send--to---SDK---------StartFileTransfer()---{deviceData}");
			LogHelper.Info($"send--to---SDK---------StartFileTransfer()---{deviceData}");
			FreelinkPlus.StartFileTransfer(mSdkInstance, deviceData);
		}

		public void SdkOpenWifi(int open)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkOpenWifi()---{open}");
			System.Console.WriteLine($"send--to---SDK---------SdkOpenWifi()---{open}");
			LogHelper.Info($"send--to---SDK---------SdkOpenWifi()---{open}");
			FreelinkPlus.SdkOpenWifi(mSdkInstance, open);
		}

		public void SdkOpenBluetooth(int open)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkOpenBluetooth()---{open}");
			System.Console.WriteLine($"send--to---SDK---------SdkOpenBluetooth()---{open}");
			LogHelper.Info($"send--to---SDK---------SdkOpenBluetooth()---{open}");
			FreelinkPlus.SdkOpenBluetooth(mSdkInstance, open);
		}

		/// <summary>
		/// OpenBluetooth 打开蓝牙
		/// </summary>
		public async Task<bool> OpenBluetooth()
		{
			// 重试次数
			for (int i = 0; i < 10; i++)
			{
				// Up to 10 attempts 500 ms apart, about five seconds in all; only exceptions trigger a
				// retry. Access or a radio state that is not granted returns false.
				try
				{
					// 获取所有设备的无线电访问权限
					var accessStatus = await Radio.RequestAccessAsync();

					// Inside this branch, First throws when no radio is of Bluetooth kind. The
					// catch then retries, so a machine without one uses all ten attempts and ends
					// with false. A radio that is already on skips SetStateAsync and returns true.
					if (accessStatus == RadioAccessStatus.Allowed)
					{
						// 获取所有可用的无线电设备
						var radios = await Radio.GetRadiosAsync();

						// 获取适配器的蓝牙的无线电设备对象
						var bluetoothRadio = radios.First(radio => radio.Kind == RadioKind.Bluetooth);

						// 检查蓝牙的无线电设备对象是否存在 并且是否未开启
						if (bluetoothRadio != null && bluetoothRadio.State != RadioState.On)
						{
							// 把蓝牙的无线电设备对象设置为开启
							var openAccess = await bluetoothRadio.SetStateAsync(RadioState.On);
							if (openAccess != RadioAccessStatus.Allowed)
							{
								return false;
							}
						}

						bluetoothRadio = null;
					}

					// 返回成功
					return accessStatus == RadioAccessStatus.Allowed;
				}
				catch (Exception)
				{
					// 延迟500毫秒后重试
					await Task.Delay(500);
				}
			}

			// 打开蓝牙失败
			return false;
		}


		/// <summary>
		/// SdkOnBack, SdkOnHome, SdkAndroidMultiTask and SdkShowPhonePassword are synchronous
		/// one-shot commands that only log and forward to the native instance.
		/// </summary>
		public void SdkOnBack()
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkOnBack()---");
			System.Console.WriteLine($"send--to---SDK---------SdkOnBack()---");
			LogHelper.Info($"send--to---SDK---------SdkOnBack()---");
			FreelinkPlus.SdkOnBack(mSdkInstance);
		}

		public void SdkOnHome()
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkOnHome()---");
			System.Console.WriteLine($"send--to---SDK---------SdkOnHome()---");
			LogHelper.Info($"send--to---SDK---------SdkOnHome()---");
			FreelinkPlus.SdkOnHome(mSdkInstance);
		}

		public void SdkAndroidMultiTask()
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkAndroidMultiTask()---");
			LogHelper.Info($"send--to---SDK---------SdkAndroidMultiTask()---");
			FreelinkPlus.SdkAndroidMultiTask(mSdkInstance);
		}

		public void SdkShowPhonePassword()
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkShowPhonePassword()---");
			LogHelper.Info($"send--to---SDK---------SdkShowPhonePassword()---");
			FreelinkPlus.SdkShowPhonePassword(mSdkInstance);
		}

		public void SdkAcceptMirror(int bAccept, string device)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkAcceptMirror()---{bAccept}---{device}");
			LogHelper.Info($"send--to---SDK---------SdkAcceptMirror()---{bAccept}---{device}");
			FreelinkPlus.SdkAcceptMirror(mSdkInstance, bAccept, device);
		}

		public void SdkAudioSwitchToPc(bool bPc)
		{
			// Worked case: bPc true gives intPc 1, so ActionT1006 receives "1" and the SDK
			// receives 1. bPc false gives intPc 0, so ActionT1006 receives "2" and the SDK
			// receives 0.
			var intPc = (bPc == true) ? 1 : 0;
            // The UDP notice goes out before the native audio switch, so it is sent even if the
            // SDK call then fails.
            LudpService.Instance.ActionT1006("Android", intPc == 1 ? "1" : "2");
			AppService.Instance.TraceWriteline($"SdkAudioSwitchToPc:{intPc}");
			LogHelper.Info($"---------SdkAudioSwitchToPc:{intPc}");
			FreelinkPlus.SdkAudioSwitchToPc(mSdkInstance, intPc);
		}

		public void SdkSetLog(int bLog, string logpath)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkSetLog()---{bLog}---{logpath}");
			LogHelper.Info($"send--to---SDK---------SdkSetLog()---{bLog}---{logpath}");
			FreelinkPlus.SdkSetLog(mSdkInstance, bLog, logpath);
		}

		public int SdkIsLocalNet(string remoteip, int isios)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkIsLocalNet()---{remoteip}---{isios}");
			LogHelper.Info($"send--to---SDK---------SdkIsLocalNet()---{remoteip}---{isios}");
			return FreelinkPlus.SdkIsLocalNet(mSdkInstance, remoteip, isios);
		}

		private SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

		/// <summary>
		/// The using blocks depend on LoackAsync returning a disposable that releases the lock.
		/// Because of that, an exception inside the block still lets the next waiter through.
		/// </summary>
		private SemaphoreLocker asyncLock = new SemaphoreLocker();

		/// <summary>
		/// Completion source for the broadcast start. It is created on the first call and not
		/// replaced by later calls.
		/// </summary>
		private TaskCompletionSource startBroadcastCS = null;

		public async Task SdkStartBroadcast(int apStarted, int ip, byte[] localMacBytes, int mode = 0)
		{
			if (startBroadcastCS != null)
			{
				if (startBroadcastCS.Task.Status == TaskStatus.Running)
				{
					return;
				}
			}
			else
			{
				startBroadcastCS = new TaskCompletionSource();
			}
			// The native start runs on a pool task, so this method returns after at most about
			// 2000 ms of waiting even if the SDK blocks.
			_ = Task.Run(() =>
			{
				// Broadcast gates the native call. While it is true, the task returns without
				// calling the SDK or completing startBroadcastCS.
				if (Broadcast)
				{
					return;
				}
				Broadcast = true;
				AppService.Instance.TraceWriteline($"send--to---SDK---------SdkStartBroadcast()---");

				LogHelper.Info($"send--to---SDK---------SdkStartBroadcast()---");
				// Only bits 6 and 7 of an 8-bit array are set, and CopyTo packs bit i as 2^i into
				// the int. So mode=1 with apStarted=1 gives 64+128=192, mode=0 with apStarted=1
				// gives 128, and mode=1 with apStarted=0 gives 64.
				BitArray bitArray = new BitArray(8);

				bitArray.Set(6, mode == 0 ? false : true);
				bitArray.Set(7, apStarted == 1? true : false);
				int[] result = new int[1];

				bitArray.CopyTo(result, 0);
				int bitValue = result[0];
				// Six bytes of unmanaged memory hold the MAC for the duration of the native call
				// and are freed as soon as SdkStartBroadcast returns.
				IntPtr ptrMacBytes = Marshal.AllocHGlobal(6);
				Marshal.Copy(localMacBytes, 0, ptrMacBytes, localMacBytes.Length);
				
				AppService.Instance.TraceWriteline($"开始调用启动广播 APStart:{apStarted},Mode:{mode}");
				AppService.Instance.TraceWriteline($"开始调用启动广播 APStart:{apStarted},Mode:{mode}");
				LogHelper.Info($"开始调用启动广播 APStart:{apStarted},Mode:{mode}");
				// Passes the BLE delegates created in IntFreeLink. Incoming BLE commands and data
				// then surface as EventRecvBleCmd and EventRecvBleData.
				FreelinkPlus.SdkStartBroadcast(mSdkInstance, bitValue, ip, ptrMacBytes, callbackBleCmd, callbackBleData);
				Marshal.FreeHGlobal(ptrMacBytes);
				AppService.Instance.TraceWriteline($"调用启动广播完成 APStart:{apStarted},Mode:{mode}");
				LogHelper.Info($"调用启动广播完成 APStart:{apStarted},Mode:{mode}");
				startBroadcastCS?.TrySetResult();
			});
			using (await asyncLock.LoackAsync())
            {
				var finalTask = await Task.WhenAny(startBroadcastCS.Task, Task.Delay(2000));
				if (finalTask == startBroadcastCS.Task)
				{
					AppService.Instance.TraceWriteline($"开启广播成功");
				}
				else
				{
					AppService.Instance.TraceWriteline($"开启广播超时");
				}
			}
		}

		public void SdkStopBroadcast()
		{
			// Clears Broadcast before the native stop, so the next SdkStartBroadcast can reach the
			// SDK again.
			Broadcast = false;
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkStopBroadcast()---");
			LogHelper.Info($"send--to---SDK---------SdkStopBroadcast()---");
			FreelinkPlus.SdkStopBroadcast(mSdkInstance);
		}

		public void SdkGetBluetoothDeviceList()
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkGetBluetoothDeviceList()---");
			LogHelper.Info($"send--to---SDK---------SdkGetBluetoothDeviceList()---");
			// Fire-and-forget: the method returns before the SDK call runs, and the caller never
			// sees its result or exceptions. The accept, pair, wake, HID disconnect and request,
			// A2DP, UI message and RFComm wrappers below use the same pattern.
			_= Task.Factory.StartNew(() =>
			{
				FreelinkPlus.SdkGetBluetoothDeviceList(mSdkInstance);
			});
		}

		public void SdkAcceptConnect(int bAccept, string device)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkAcceptConnect()---{bAccept}{device}");
			LogHelper.Info($"send--to---SDK---------SdkAcceptConnect()---{bAccept}{device}");
			_ = Task.Factory.StartNew(() =>
			{
				FreelinkPlus.SdkAcceptConnect(mSdkInstance, bAccept, device);
			});
		}

		public void SdkSelectPairDevice(string device)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkSelectPairDevice()---{device}");
			System.Console.WriteLine($"send--to---SDK---------SdkSelectPairDevice()---{device}");
			LogHelper.Info($"send--to---SDK---------SdkSelectPairDevice()---{device}");
			_=Task.Factory.StartNew(() =>
			{
				FreelinkPlus.SdkSelectPairDevice(mSdkInstance, device);
			});
		}

		public void SdkWakeUp(int iWake)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkWakeUp()");
			System.Console.WriteLine($"send--to---SDK---------SdkWakeUp()");
			LogHelper.Info($"send--to---SDK---------SdkWakeUp()");
			_= Task.Factory.StartNew(() =>
			{
				FreelinkPlus.SdkWakeUp(mSdkInstance, iWake);
			});
		}

		public void SdkHidConnect(string device)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkHidConnect(){device}");
			System.Console.WriteLine($"send--to---SDK---------SdkHidConnect(){device}");
			LogHelper.Info($"send--to---SDK---------SdkHidConnect(){device}");
			// Synchronous, unlike SdkHidDisconnect. The result is only traced, not returned.
			var result = FreelinkPlus.SdkHidConnect(mSdkInstance, device);
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkHidConnect() result:{result}");
		}

		public void SdkHidDisconnect(string device)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkHidDisconnect(){device}");
			System.Console.WriteLine($"send--to---SDK---------SdkHidDisconnect(){device}");
			LogHelper.Info($"send--to---SDK---------SdkHidDisconnect(){device}");
			_=Task.Factory.StartNew(() =>
			{
				FreelinkPlus.SdkHidDisConnect(mSdkInstance, device);
			});
		}

		public void SdkA2dpConnect(string device)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkA2dpConnect(){device}");
			System.Console.WriteLine($"send--to---SDK---------SdkA2dpConnect(){device}");
			LogHelper.Info($"send--to---SDK---------SdkA2dpConnect(){device}");
			_ = Task.Factory.StartNew(() =>
			{
				FreelinkPlus.SdkA2dpConnect(mSdkInstance, device);
			});
		}

		public void SdkRequestHidConnect(string device)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkRequestHidConnect(){device}");
			System.Console.WriteLine($"send--to---SDK---------SdkRequestHidConnect(){device}");
			LogHelper.Info($"send--to---SDK---------SdkRequestHidConnect(){device}");
			_ = Task.Factory.StartNew(() =>
			{
				FreelinkPlus.SdkRequestHidConnect(mSdkInstance, device);
			});
		}

		/// <summary>
		/// 搜索设备回调
		/// </summary>
		private void callbackFunDeviceInfoHandler(String jsonData, int len)
		{
			//通知客户端
			EventDeviceRefreshed?.Invoke(this, jsonData);
		}

		/// <summary>
		/// 连接设备回调
		/// </summary>
		private void callbackResponseMsgHandler(string jsonData, int len)
		{
			//通知客户端
			EventDeviceStatusRefreshed?.Invoke(this, jsonData);
		}

		public void SdkSendUiMsg(IntPtr handle, int msgType, int msgValue, int param)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkSendUiMsg({msgType},{msgValue},{param})");
			System.Console.WriteLine($"send--to---SDK---------SdkSendUiMsg({msgType},{msgValue},{param})");
			LogHelper.Info($"send--to---SDK---------SdkSendUiMsg({msgType},{msgValue},{param})");
			_ = Task.Factory.StartNew(() =>
			{
				// The window handle is narrowed to an int with ToInt32 inside the pool task before
				// it reaches the SDK.
				FreelinkPlus.SdkSendUiMsg(mSdkInstance, handle.ToInt32(), msgType, msgValue, param);
			});
		}

		public int SdkGetDriverState(int type)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkGetDriverState({type})");
			System.Console.WriteLine($"send--to---SDK---------SdkGetDriverState({type})");
			LogHelper.Info($"send--to---SDK---------SdkGetDriverState({type})");
			return FreelinkPlus.SdkGetDriverState(mSdkInstance, type);
		}

		/// <summary>
		/// Serializes response to JSON and sends its encoded bytes. The length passed is the byte
		/// count, not the character count.
		/// </summary>
		public int SdkSendUserData<T>(T response, int socketId)
		{
			string jsonData = JsonHelper.JsonSerializerObject(response);
			AppService.Instance.TraceWriteline($"发送 TransData:{jsonData}");
			LogHelper.Info($"Send TransData:{jsonData}");
			// On a runtime that has the non-generic TaskCompletionSource used below,
			// Encoding.Default is UTF-8. For example, "é" becomes two bytes, so the byte length
			// can exceed jsonData.Length.
			byte[] bytes = System.Text.Encoding.Default.GetBytes(jsonData);
			System.Console.WriteLine($"send--to---SDK---------SdkSendUserData({bytes.Length})");
			LogHelper.Info($"send--to---SDK---------SdkSendUserData({bytes.Length})");
			IntPtr ptr = Marshal.AllocHGlobal(bytes.Length);
			Marshal.Copy(bytes, 0, ptr, bytes.Length);
			
			// The native call takes the data during the call; the buffer is freed after it.
			int result = FreelinkPlus.SdkSendUserData(mSdkInstance, ptr, bytes.Length, socketId);
			Marshal.FreeHGlobal(ptr);
			return result;
		}

		/// <summary>
		/// Copies len bytes from the SDK pointer into a managed array before raising the event, so
		/// subscribers hold a copy rather than the pointer. A len of 0 yields an empty array.
		/// </summary>
		private void callbackFunRecvUserDataHandler(IntPtr data, int len, int socketId)
		{
			byte[] result = new byte[len];
			Marshal.Copy(data, result, 0, result.Length);

			EventRecvUserData?.Invoke(this, new ReceiveUserDateEventArgs()
			{
				Data = result,
				length = len,
				SocketId = socketId
			});

		}


		/// <summary>
		/// Only the first length bytes of data are copied into unmanaged memory, and length must
		/// not exceed data.Length or Marshal.Copy throws. Returns the SDK's send code.
		/// </summary>
		public int SdkSendTcpData(byte[] data, int length, int socketId)
		{
			IntPtr ptr = Marshal.AllocHGlobal(length);
			Marshal.Copy(data, 0, ptr, length);

			int result = FreelinkPlus.SdkSendTcpData(mSdkInstance, ptr, length, socketId);
			Marshal.FreeHGlobal(ptr);
			return result;
		}


		/// <summary>
		/// Same copy-then-raise pattern as the user-data handler, but with no socket id.
		/// </summary>
		private void callbackRecvBluetoothData(IntPtr data, int len)
		{
			byte[] result = new byte[len];
			Marshal.Copy(data, result, 0, result.Length);
			EventBluetoothData?.Invoke(this, result);
		}


		public void SdkSendRFCommData(string phoneIp, string ipAddress, int localPort, BLSocketConnectType cmd, BLSocketResponseType state)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkSendRFCommData(),phoneIP:{phoneIp},localIp:{ipAddress},cmd:{cmd},state:{state}");
			System.Console.WriteLine($"send--to---SDK---------SdkSendRFCommData(),phoneIP:{phoneIp},localIp:{ipAddress},cmd:{cmd},state:{state}");
			LogHelper.Info($"send--to---SDK---------SdkSendRFCommData(),phoneIP:{phoneIp},localIp:{ipAddress},cmd:{cmd},state:{state},version = {AppService.Instance.GetVersionCode()}");
			// The JSON is built on the caller's thread, so the arguments and version code are
			// fixed before the pool task sends them.
			var sendMsg = JsonHelper.JsonSerializerObject(new SendMsg<string, string, BLSocketResponseType, BLSocketConnectType, int, int>(phoneIp, ipAddress, state, cmd, localPort, AppService.Instance.GetVersionCode()));
			_= Task.Factory.StartNew(() =>
			{
				FreelinkPlus.SdkSendRFCommData(mSdkInstance, sendMsg);
			});
		} 
		
		/// <summary>
		/// Reuses the native RFComm send, but synchronously, and returns its result. The password
		/// is masked in every log line yet is sent in full inside the JSON.
		/// </summary>
		public int SdkSendP2PToConnect(string p2pSSID,string p2pPassword, string devId,int state)
		{
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkSendP2PToConnect(),p2pSSID:{p2pSSID},p2pPassword:***,devId:{devId}");
			System.Console.WriteLine($"send--to---SDK---------SdkSendP2PToConnect(),p2pSSID:{p2pSSID},p2pPassword:***,devId:{devId}");
			LogHelper.Info($"send--to---SDK---------SdkSendP2PToConnect(),p2pSSID:{p2pSSID},p2pPassword:***,devId:{devId},version = {AppService.Instance.GetVersionCode()}");
			var sendMsg = JsonHelper.JsonSerializerObject(new SendP2PMsg<string,string,int,string,int,int>(p2pSSID, p2pPassword, 2, devId, AppService.Instance.GetVersionCode(), state));
			var result = FreelinkPlus.SdkSendRFCommData(mSdkInstance, sendMsg);
			LogHelper.Info($"send--to---SDK---------SdkSendP2PToConnect(),return:{result}");
			return result;
		}

		/// <summary>
		/// Copies length bytes into RecvBleEventArgs.data before raising EventRecvBleData.
		/// </summary>
		private void CallbackRecvBleDataHandler(int cmd, IntPtr data, int length)
		{
			byte[] result = new byte[length];
			Marshal.Copy(data, result, 0, result.Length);
			EventRecvBleData?.Invoke(this, new RecvBleEventArgs()
			{
				data = result
			});
		}

		/// <summary>
		/// Logs the length first, then copies the bytes the same way as the BLE data handler.
		/// </summary>
		private void CallbackRecvBleCmdHandler(int cmd, IntPtr data, int length)
		{
			LogHelper.Info($"接收到 Ble 消息，长度为：{length}");

			byte[] result = new byte[length];
			Marshal.Copy(data, result, 0, result.Length);

			EventRecvBleCmd?.Invoke(this, new RecvBleEventArgs()
			{
				data = result
			});
		}

		/// <summary>
		/// Tracks whether the server was started through this object. It is set only after the
		/// native call returns.
		/// </summary>
		private bool airPlayStart = false;
		public void SdkStartAirplayServer(string airplayName)
		{
			if (airPlayStart)
			{
				return;
			}
			AppService.Instance.TraceWriteline($"send--to---SDK---------SdkStartAirplayServer()");
			System.Console.WriteLine($"send--to---SDK---------SdkStartAirplayServer()");
			LogHelper.Info($"send--to---SDK---------SdkStartAirplayServer()");
			var sendMsg = JsonHelper.JsonSerializerObject(new StartAirplayMsg<string>(airplayName));
			// Flag 1 starts the server. SdkStopAirplayServer sends the same message to the same
			// native function with 0 to stop it.
			FreelinkPlus.SdkStartAirplayServer(mSdkInstance, 1, sendMsg);
			airPlayStart = true;
		}

		public void SdkStopAirplayServer(string airplayName)
		{
			if (!airPlayStart)
			{
				return;
			}
			AppService.Instance.TraceWriteline($"Begin send--to---SDK---------SdkStopAirplayServer()");
			System.Console.WriteLine($"send--to---SDK---------SdkStopAirplayServer()");
			LogHelper.Info($"send--to---SDK---------SdkStopAirplayServer()");
			var sendMsg = JsonHelper.JsonSerializerObject(new StartAirplayMsg<string>(airplayName));
			FreelinkPlus.SdkStartAirplayServer(mSdkInstance, 0, sendMsg);
			airPlayStart = false;
			AppService.Instance.TraceWriteline($"End send--to---SDK---------SdkStopAirplayServer()");
		}

		/// <summary>
		/// Forwards the device JSON with no logging and no callback, unlike SdkRecvCmdByUI.
		/// </summary>
		public void SdkRecvCmd1ByUi(string deviceJson)
		{
			FreelinkPlus.SdkRecvCmd1Byui(mSdkInstance, deviceJson);
		}

		/// <summary>
		/// Receives SDK replies through the delegate passed in SdkRecvCmdByUI and republishes the
		/// command number and string as EventRecvCmdByUI.
		/// </summary>
		private void callbackRecvCmdByUIHandler(int recvCmd, string recvData, int len)
		{
			EventRecvCmdByUI?.Invoke(this, new RecvCmdByUIEventArgs()
			{
				cmd = recvCmd,
				data = recvData
			});
		}

		/// <summary>
		/// The enum is cast to its int value for the SDK. callbackCmdByUI from IntFreeLink is
		/// passed along, so replies come back through EventRecvCmdByUI.
		/// </summary>
		public void SdkRecvCmdByUI(OECAST_SCREEN_CALIBRATION_DATA cmd, string data)
		{
			AppService.Instance.TraceWriteline($"Begin send--to---SDK---------SdkRecvCmdByUI(){data}");
			LogHelper.Info($"send--to---SDK---------SdkRecvCmdByUI(){data}");
			FreelinkPlus.SdkRecvCmdByUI(mSdkInstance, (int)cmd, data, callbackCmdByUI);
			AppService.Instance.TraceWriteline($"Begin send--to---SDK---------SdkRecvCmdByUI(){data}");
			LogHelper.Info($"send--to---SDK---------SdkRecvCmdByUI(){data}");
		}
    }
}
