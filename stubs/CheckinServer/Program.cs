// Stand-in for the check-in server's page ATT.aspx, which cannot be had here. GET /ATT.aspx with
//   OP=BIND&PhoneIDNo=..&PersonIDNo=..  binds the phone to an ID number,
//   OP=ADD&PhoneIDNo=..&lat=..&lon=..   records a check-in (time, latitude, longitude) of a bound phone,
//   OP=SEL&PhoneIDNo=..                 lists that phone's check-ins, one a line.
// BIND and ADD answer "OK" or an error text. Everything is kept in memory.
// Start: dotnet run --project stubs/CheckinServer --urls http://127.0.0.1:8080
using System;
using System.Collections.Concurrent;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

Checkin.Build(args).Run();

public static class Checkin
{
    public static WebApplication Build(string[] args)
    {
        WebApplication app = WebApplication.Create(args);
        var binds = new ConcurrentDictionary<string, string>();
        var records = new ConcurrentQueue<(string Phone, DateTime Time, string Lat, string Lon)>();

        app.MapGet("/ATT.aspx", (HttpRequest request) =>
        {
            string phone = request.Query["PhoneIDNo"].ToString();
            string answer;
            switch (request.Query["OP"].ToString())
            {
                case "BIND":
                    string person = request.Query["PersonIDNo"].ToString();
                    if (phone == "" || person == "")
                    {
                        answer = "绑定失败：手机ID和身份证号码不能为空";
                        break;
                    }
                    binds[phone] = person;
                    answer = "OK";
                    break;
                case "ADD":
                    if (!binds.ContainsKey(phone))
                    {
                        answer = "签到失败：该手机尚未绑定身份证号码";
                        break;
                    }
                    records.Enqueue((phone, DateTime.Now, request.Query["lat"].ToString(), request.Query["lon"].ToString()));
                    answer = "OK";
                    break;
                case "SEL":
                    answer = string.Join("\n", records.Where(r => r.Phone == phone).Select(r => r.Time.ToString("yyyy-MM-dd HH:mm:ss") + " 纬度：" + r.Lat + " 经度：" + r.Lon));
                    break;
                default:
                    answer = "未知操作";
                    break;
            }
            return Results.Text(answer, "text/plain; charset=utf-8");
        });
        return app;
    }
}
