// Local stand-in of the vendor's web server. Start it with
//   dotnet run --project stubs/BusinessServer -- --urls http://127.0.0.1:5080
// and point the app at it with the setting ServerUrl, e.g. http://127.0.0.1:5080/active.
BusinessServer.BusinessServerApp.Create(args, new BusinessServer.ServerState()).Run();
