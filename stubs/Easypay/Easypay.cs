// Stand-in for the easypay payments API 2.0 (a payment service, not rebuilt): its "single" and
// "frequent" resources on 127.0.0.1, answering from the request alone and printing each payment
// it accepts. Start it in-process with Easypay.Start(), or alone with
// `dotnet run --project stubs/Easypay [address]`.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

public static class Easypay
{
    const int Entity = 21312;
    static int lastReference = Random.Shared.Next(100000000, 900000000);

    static void Main(string[] args)
    {
        Console.WriteLine("easypay listening on " + Start(args.Length > 0 ? args[0] : "http://127.0.0.1:5080/"));
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>
    /// Listens at the address given, or on a free port of 127.0.0.1, and answers the address.
    /// </summary>
    public static string Start(string address = null)
    {
        if (address == null)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            address = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
        }

        var listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
                Answer(await listener.GetContextAsync());
        });
        return address;
    }

    static void Answer(HttpListenerContext context)
    {
        var request = context.Request;
        var resource = request.Url.AbsolutePath.TrimEnd('/');
        var errors = new List<string>();
        JsonObject answer = null;
        int status;

        // Only the presence of the two headers is checked, not their values, whereas the easypay
        // API authenticates the credentials it is sent. Any AccountId and ApiKey are therefore
        // accepted here.
        if (request.Headers["AccountId"] == null || request.Headers["ApiKey"] == null)
        {
            status = 401;
            errors.Add("AccountId and ApiKey are required");
        }
        else if (request.HttpMethod != "POST" || !(resource.EndsWith("/single") || resource.EndsWith("/frequent")))
        {
            status = 404;
            errors.Add("no such resource");
        }
        else
        {
            status = 400;
            JsonNode payment = null;
            try
            {
                payment = JsonNode.Parse(request.InputStream);
            }
            catch (Exception)
            {
                errors.Add("the body is not JSON");
            }

            if (payment is JsonObject)
            {
                if (resource.EndsWith("/single"))
                {
                    Require(Text(payment["method"]) == "mb", "method must be mb", errors);
                    Require(Number(payment["value"]) > 0, "value must be above 0", errors);
                    Require(Text(payment["customer"]?["name"]) != "", "customer name is required", errors);
                    Require(Text(payment["customer"]?["email"]) != "", "customer email is required", errors);
                }
                else
                {
                    Require(Text(payment["method"]) == "dd", "method must be dd", errors);
                    Require(Number(payment["min_value"]) > 0, "min_value must be above 0", errors);
                    Require(Text(payment["sdd_mandate"]?["iban"]) != "", "sdd_mandate iban is required", errors);
                    Require(Text(payment["sdd_mandate"]?["account_holder"]) != "", "sdd_mandate account_holder is required", errors);
                }
            }
            else if (errors.Count == 0)
            {
                errors.Add("the body is not a payment");
            }

            if (errors.Count == 0)
            {
                status = 201;
                var id = Guid.NewGuid().ToString();
                var method = new JsonObject { ["type"] = Text(payment["method"]), ["status"] = "pending" };
                if (resource.EndsWith("/single"))
                {
                    var reference = Interlocked.Increment(ref lastReference).ToString();
                    method["entity"] = Entity;
                    method["reference"] = reference;
                    Console.WriteLine($"easypay single {id}: {Number(payment["value"])} {Text(payment["currency"])}, entity {Entity}, reference {reference}");
                }
                else
                {
                    Console.WriteLine($"easypay frequent {id}: {Number(payment["min_value"])} {Text(payment["currency"])} every {Text(payment["frequency"])} from {Text(payment["start_time"])}, IBAN {Text(payment["sdd_mandate"]["iban"])}");
                }
                answer = new JsonObject { ["status"] = "ok", ["id"] = id, ["method"] = method };
            }
        }

        answer = errors.Count == 0 ? answer : new JsonObject { ["status"] = "error", ["message"] = new JsonArray(errors.ConvertAll(e => (JsonNode)e).ToArray()) };
        var body = Encoding.UTF8.GetBytes(answer.ToJsonString());
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(body);
        context.Response.Close();
    }

    static void Require(bool holds, string error, List<string> errors)
    {
        if (!holds)
            errors.Add(error);
    }

    static string Text(JsonNode node)
    {
        return node is JsonValue value && value.TryGetValue(out string text) ? text : "";
    }

    static double Number(JsonNode node)
    {
        return node is JsonValue value && value.TryGetValue(out double number) ? number : 0;
    }
}
