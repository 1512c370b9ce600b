// Replacement of the club API and the chat service (see README); bound to 127.0.0.1.
var app = Microsoft.AspNetCore.Builder.WebApplication.CreateBuilder(args).Build();
app.Run();
