/*
 * Implements several ValvaTo HTTP API interfaces as private classes nested inside one static
 * holder. Each class keeps the HttpClient and Refit IRequestBuilder passed to its constructor, and
 * every method follows the same path: it boxes its parameters into an object array in declared
 * order, asks the builder for a delegate matching the method's name and parameter types, calls
 * that delegate with the stored client and the array, and casts the result to Task<string>.
 * Nothing is shared between classes or calls except those two constructor values. Each interface
 * member has two identical bodies, a public method and an explicit interface implementation.
 */
using System.Threading.Tasks;

namespace Refit.Implementation {
    /// <summary>
    /// These attributes keep the holder out of coverage reports, make the debugger step over its
    /// code, and hide it from editor completion. Because the nested classes are private, code
    /// outside this holder can reach them only through their interface types, so the explicit
    /// implementations below are the ones interface callers run.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::ValvaToRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    internal static class Generated
    {
        /// <summary>
        /// The implementation of <see cref="global::ValvaTo.IAccountApi"/>.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::ValvaToRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class ValvaToIAccountApi : global::ValvaTo.IAccountApi
        {
            /// <summary>
            /// Supplies the per-method delegates. It is set once in the constructor and never
            /// replaced, so every method of this instance resolves its request through the same
            /// builder.
            /// </summary>
            private readonly global::Refit.IRequestBuilder requestBuilder;

            /// <summary>
            /// Passed unchanged into every delegate call as the client that sends the request. It
            /// is get-only and set once, so all calls on this instance share one client and its
            /// settings.
            /// </summary>
            public global::System.Net.Http.HttpClient Client { get; }

            /// <summary>
            /// Stores both arguments as given, with no null checks, so a null client or builder is
            /// only noticed when a method first uses it.
            /// </summary>
            public ValvaToIAccountApi(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public Task<string> LoingByQRCode(string loginDto)
            {
                // The order here must match the parameter order of the interface method, because
                // the builder's delegate reads arguments by position, not by name.
                object?[] arguments = new object?[] { loginDto };
                // The lookup key is the method name string plus the exact parameter type array, so
                // renaming the interface method or changing its parameter types without updating
                // this literal and array makes the lookup fail at call time.
                var func = requestBuilder.BuildRestResultFuncForMethod("LoingByQRCode", new global::System.Type[] { typeof(string) });
                // The delegate's result is typed as object, so the cast fixes the return type. If
                // the interface method were declared with another return type, this line would
                // throw InvalidCastException. The task is returned without being awaited, so
                // failures that happen while the request runs reach the caller only when it awaits
                // the task.
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> QRCodeVerify(string verifyDto)
            {
                object?[] arguments = new object?[] { verifyDto };
                // Same pattern as above. Only the name literal and the single string argument
                // differ, so the interface declaration decides the HTTP verb, route and body for
                // this call.
                var func = requestBuilder.BuildRestResultFuncForMethod("QRCodeVerify", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> Register(string registerDto)
            {
                object?[] arguments = new object?[] { registerDto };
                // The registration payload is passed as one string, so whatever serialisation it
                // needs happens before this method is called.
                var func = requestBuilder.BuildRestResultFuncForMethod("Register", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> QueryMemberInfo(string info)
            {
                object?[] arguments = new object?[] { info };
                // This method and MemberInfo below both take one string named info and differ only
                // in the name literal, so their requests differ only by what the builder finds on
                // each interface method.
                var func = requestBuilder.BuildRestResultFuncForMethod("QueryMemberInfo", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> MemberInfo(string info)
            {
                object?[] arguments = new object?[] { info };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberInfo", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> UpdateMemberInfo(string accountDto)
            {
                object?[] arguments = new object?[] { accountDto };
                // The account payload goes through unchanged. The response comes back as a raw
                // string, left to the caller to parse.
                var func = requestBuilder.BuildRestResultFuncForMethod("UpdateMemberInfo", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> QueryMemberTypes(string info)
            {
                object?[] arguments = new object?[] { info };
                var func = requestBuilder.BuildRestResultFuncForMethod("QueryMemberTypes", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> MemberProducts(string info)
            {
                object?[] arguments = new object?[] { info };
                // The one-element Type array must stay in step with the interface signature.
                // Adding a parameter means changing the array, the arguments array and the
                // interface together.
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberProducts", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> Logout(string info)
            {
                object?[] arguments = new object?[] { info };
                // Like every method here, Logout returns the server's reply as a string task and
                // keeps no session state of its own.
                var func = requestBuilder.BuildRestResultFuncForMethod("Logout", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }

            /// <inheritdoc />
            Task<string> global::ValvaTo.IAccountApi.LoingByQRCode(string loginDto)
            {
                // Explicit interface implementation with the same body as the public LoingByQRCode
                // above. Calls made through the IAccountApi type run this copy, so a change to one
                // body must be mirrored in the other or the two call paths will behave
                // differently.
                object?[] arguments = new object?[] { loginDto };
                var func = requestBuilder.BuildRestResultFuncForMethod("LoingByQRCode", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IAccountApi.QRCodeVerify(string verifyDto)
            {
                object?[] arguments = new object?[] { verifyDto };
                // Mirror of the public QRCodeVerify. The name literal and type array must stay
                // identical to that method's.
                var func = requestBuilder.BuildRestResultFuncForMethod("QRCodeVerify", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IAccountApi.Register(string registerDto)
            {
                object?[] arguments = new object?[] { registerDto };
                var func = requestBuilder.BuildRestResultFuncForMethod("Register", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IAccountApi.QueryMemberInfo(string info)
            {
                object?[] arguments = new object?[] { info };
                // Calls through the interface land here, not on the public QueryMemberInfo, though
                // both resolve the same delegate.
                var func = requestBuilder.BuildRestResultFuncForMethod("QueryMemberInfo", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IAccountApi.MemberInfo(string info)
            {
                object?[] arguments = new object?[] { info };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberInfo", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IAccountApi.UpdateMemberInfo(string accountDto)
            {
                object?[] arguments = new object?[] { accountDto };
                var func = requestBuilder.BuildRestResultFuncForMethod("UpdateMemberInfo", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IAccountApi.QueryMemberTypes(string info)
            {
                object?[] arguments = new object?[] { info };
                // Same lookup key as the public QueryMemberTypes, so both copies send the same
                // request for the same argument.
                var func = requestBuilder.BuildRestResultFuncForMethod("QueryMemberTypes", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IAccountApi.MemberProducts(string info)
            {
                object?[] arguments = new object?[] { info };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberProducts", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IAccountApi.Logout(string info)
            {
                object?[] arguments = new object?[] { info };
                // Last explicit member of the account API. It mirrors the public Logout exactly.
                var func = requestBuilder.BuildRestResultFuncForMethod("Logout", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
        }

        /// <summary>
        /// The implementation of <see cref="global::ValvaTo.IAdvertisingApi"/>.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::ValvaToRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class ValvaToIAdvertisingApi : global::ValvaTo.IAdvertisingApi
        {
            /// <summary>
            /// Holds the builder for the advertising API. It follows the same ownership rule as in
            /// the account API class: set once and never replaced.
            /// </summary>
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            /// <summary>
            /// Like the other API classes, it takes its client from the caller, so base address,
            /// headers and lifetime are decided wherever the instance is created.
            /// </summary>
            public ValvaToIAdvertisingApi(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public Task<string> GetAdvertisingInfo(string slot_type)
            {
                object?[] arguments = new object?[] { slot_type };
                // The single argument is boxed as slot_type, and the builder binds it by position
                // to the interface parameter of that name.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAdvertisingInfo", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> GetAdList(string info)
            {
                object?[] arguments = new object?[] { info };
                // Returns the advert list as a raw string task. Parsing is left to the caller.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAdList", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }

            /// <inheritdoc />
            Task<string> global::ValvaTo.IAdvertisingApi.GetAdvertisingInfo(string slot_type)
            {
                object?[] arguments = new object?[] { slot_type };
                // Explicit copy of GetAdvertisingInfo, reached when the object is used as
                // IAdvertisingApi.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAdvertisingInfo", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IAdvertisingApi.GetAdList(string info)
            {
                object?[] arguments = new object?[] { info };
                // Explicit copy of GetAdList. Its name literal must match the public one.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAdList", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
        }

        /// <summary>
        /// The implementation of <see cref="global::ValvaTo.IEvritraApi"/>.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::ValvaToRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class ValvaToIEvritraApi : global::ValvaTo.IEvritraApi
        {
            /// <summary>
            /// Builder for the IEvritraApi requests, used by its only method in both of its forms.
            /// </summary>
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public ValvaToIEvritraApi(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public Task<string> GetAd(string info)
            {
                object?[] arguments = new object?[] { info };
                // Resolves the delegate for GetAd by name and one string parameter, then runs it
                // with this instance's client.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAd", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }

            /// <inheritdoc />
            Task<string> global::ValvaTo.IEvritraApi.GetAd(string info)
            {
                object?[] arguments = new object?[] { info };
                // Interface-typed callers reach GetAd through this body, so it must stay the same
                // as the public method above.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAd", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
        }

        /// <summary>
        /// The implementation of <see cref="global::ValvaTo.IOrderApi"/>.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::ValvaToRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class ValvaToIOrderApi : global::ValvaTo.IOrderApi
        {
            /// <summary>
            /// Builder for the order API. All five order methods resolve their delegates through
            /// it.
            /// </summary>
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public ValvaToIOrderApi(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public Task<string> CreateOrder(string memberInfo)
            {
                object?[] arguments = new object?[] { memberInfo };
                // The order is created from a single string named memberInfo. The builder maps it
                // by position onto the interface parameter.
                var func = requestBuilder.BuildRestResultFuncForMethod("CreateOrder", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> QueryOrderDetail(string orderInfo)
            {
                object?[] arguments = new object?[] { orderInfo };
                // The order details come back as a string task. No caching is done here, so each
                // call issues a fresh lookup and request.
                var func = requestBuilder.BuildRestResultFuncForMethod("QueryOrderDetail", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> OrderPay(string orderInfo)
            {
                object?[] arguments = new object?[] { orderInfo };
                // Payment is requested with the same single-string shape as the other order calls.
                var func = requestBuilder.BuildRestResultFuncForMethod("OrderPay", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> GetPaymentResult(string orderInfo)
            {
                object?[] arguments = new object?[] { orderInfo };
                // Only the name literal separates this lookup from OrderPay and QueryOrderDetail,
                // since all three take one string.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetPaymentResult", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            public Task<string> OrderCancel(string orderInfo)
            {
                object?[] arguments = new object?[] { orderInfo };
                // Cancelling goes through the same client as creation and payment, so all order
                // calls share its settings.
                var func = requestBuilder.BuildRestResultFuncForMethod("OrderCancel", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }

            /// <inheritdoc />
            Task<string> global::ValvaTo.IOrderApi.CreateOrder(string memberInfo)
            {
                object?[] arguments = new object?[] { memberInfo };
                // Explicit copy of CreateOrder. Calls through IOrderApi run here.
                var func = requestBuilder.BuildRestResultFuncForMethod("CreateOrder", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IOrderApi.QueryOrderDetail(string orderInfo)
            {
                object?[] arguments = new object?[] { orderInfo };
                // Explicit copy of QueryOrderDetail, using the same name literal and type array.
                var func = requestBuilder.BuildRestResultFuncForMethod("QueryOrderDetail", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IOrderApi.OrderPay(string orderInfo)
            {
                object?[] arguments = new object?[] { orderInfo };
                // Explicit copy of OrderPay. Any change must be made to both bodies.
                var func = requestBuilder.BuildRestResultFuncForMethod("OrderPay", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IOrderApi.GetPaymentResult(string orderInfo)
            {
                object?[] arguments = new object?[] { orderInfo };
                // Explicit copy of GetPaymentResult, returning the same uncast delegate result
                // after the cast to Task<string>.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetPaymentResult", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
            
            /// <inheritdoc />
            Task<string> global::ValvaTo.IOrderApi.OrderCancel(string orderInfo)
            {
                object?[] arguments = new object?[] { orderInfo };
                // Explicit copy of OrderCancel. It is the last member of the order API.
                var func = requestBuilder.BuildRestResultFuncForMethod("OrderCancel", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
        }

        /// <summary>
        /// The implementation of <see cref="global::ValvaTo.IUpdateApi"/>.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::ValvaToRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class ValvaToIUpdateApi : global::ValvaTo.IUpdateApi
        {
            /// <summary>
            /// Builder for the update-check API.
            /// </summary>
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public ValvaToIUpdateApi(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public Task<string> GetAppUpdate(string info)
            {
                object?[] arguments = new object?[] { info };
                // The update check sends one string and returns the server reply unparsed.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAppUpdate", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }

            /// <inheritdoc />
            Task<string> global::ValvaTo.IUpdateApi.GetAppUpdate(string info)
            {
                object?[] arguments = new object?[] { info };
                // Interface-typed callers of GetAppUpdate run this body.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetAppUpdate", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
        }

        /// <summary>
        /// The implementation of <see cref="global::ValvaTo.IGetProjectionInfoApi"/>.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::ValvaToRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class ValvaToIGetProjectionInfoApi : global::ValvaTo.IGetProjectionInfoApi
        {
            /// <summary>
            /// Builder for the projection-info API.
            /// </summary>
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public ValvaToIGetProjectionInfoApi(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public Task<string> GetProjectionInfo(string info)
            {
                object?[] arguments = new object?[] { info };
                // Resolves GetProjectionInfo by name and one string parameter, then invokes it
                // with the stored client.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetProjectionInfo", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }

            /// <inheritdoc />
            Task<string> global::ValvaTo.IGetProjectionInfoApi.GetProjectionInfo(string info)
            {
                object?[] arguments = new object?[] { info };
                // Explicit copy of GetProjectionInfo, kept identical to the public one.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetProjectionInfo", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
        }

        /// <summary>
        /// The implementation of <see cref="global::ValvaTo.IUploadLogApi"/>.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::ValvaToRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class ValvaToIUploadLogApi : global::ValvaTo.IUploadLogApi
        {
            /// <summary>
            /// Builder for the log-upload API, the only class here whose method takes more than one
            /// parameter.
            /// </summary>
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public ValvaToIUploadLogApi(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public Task<string> Upload(string deviceId, string customOS, string customOSVersion, int type, global::Refit.ByteArrayPart file, string description, string deviceManufactor, string deviceModel)
            {
                // Eight values are boxed in declared order. The int type is boxed as well, and
                // file is a Refit ByteArrayPart carrying raw bytes. Reordering this array without
                // reordering the Type array and the interface would send values under the wrong
                // parameters.
                object?[] arguments = new object?[] { deviceId, customOS, customOSVersion, type, file, description, deviceManufactor, deviceModel };
                // The Type array lists all eight parameter types in order, with typeof(int) fourth
                // and typeof(ByteArrayPart) fifth. An overload of Upload with other types would
                // need its own array to be found.
                var func = requestBuilder.BuildRestResultFuncForMethod("Upload", new global::System.Type[] { typeof(string), typeof(string), typeof(string), typeof(int), typeof(global::Refit.ByteArrayPart), typeof(string), typeof(string), typeof(string) });
                // As elsewhere, the cast assumes the interface declares Task<string>. The upload
                // runs inside the returned task.
                return (Task<string>)func(Client, arguments);
            }

            /// <inheritdoc />
            Task<string> global::ValvaTo.IUploadLogApi.Upload(string deviceId, string customOS, string customOSVersion, int type, global::Refit.ByteArrayPart file, string description, string deviceManufactor, string deviceModel)
            {
                // Explicit copy of Upload with the same eight-value array.
                object?[] arguments = new object?[] { deviceId, customOS, customOSVersion, type, file, description, deviceManufactor, deviceModel };
                // This must match the public Upload's type array exactly, or the two call paths
                // would resolve different methods.
                var func = requestBuilder.BuildRestResultFuncForMethod("Upload", new global::System.Type[] { typeof(string), typeof(string), typeof(string), typeof(int), typeof(global::Refit.ByteArrayPart), typeof(string), typeof(string), typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
        }

        /// <summary>
        /// The implementation of <see cref="global::ValvaTo.IFeedbackApi"/>.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::ValvaToRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private class ValvaToIFeedbackApi : global::ValvaTo.IFeedbackApi
        {
            private readonly global::Refit.IRequestBuilder requestBuilder;

            public global::System.Net.Http.HttpClient Client { get; }

            public ValvaToIFeedbackApi(global::System.Net.Http.HttpClient client, global::Refit.IRequestBuilder requestBuilder)
            {
                Client = client;
                this.requestBuilder = requestBuilder;
            }

            /// <inheritdoc />
            public Task<string> Feedback(string info)
            {
                // Feedback is sent as one string and its reply is returned as a string task.
                object?[] arguments = new object?[] { info };
                var func = requestBuilder.BuildRestResultFuncForMethod("Feedback", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }

            /// <inheritdoc />
            Task<string> global::ValvaTo.IFeedbackApi.Feedback(string info)
            {
                // Explicit copy of Feedback and the final member of the holder. It follows the
                // same lookup-invoke-cast steps as every other method here.
                object?[] arguments = new object?[] { info };
                var func = requestBuilder.BuildRestResultFuncForMethod("Feedback", new global::System.Type[] { typeof(string) });
                return (Task<string>)func(Client, arguments);
            }
        }
    }
}
