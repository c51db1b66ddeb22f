// Stand-in for the backend REST API: serves it on --urls (default http://127.0.0.1:5080).
var urls = new ConfigurationBuilder().AddCommandLine(args).Build()["urls"] ?? "http://127.0.0.1:5080";
QualaFen.Server.ServerApp.Build(urls).Run();
