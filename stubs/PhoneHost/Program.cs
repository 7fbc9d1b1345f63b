// Stand-in for the phone that runs the app: launches the app's MainLauncher activity on the
// Android stand-in (stubs/Mono.Android), prints the screen and reads commands from standard input.
// Usage: dotnet run --project stubs/PhoneHost -- <device id>
using System;
using System.Globalization;
using Android.App;

const string help = "commands: tap ID | type ID TEXT | fix LATITUDE LONGITUDE | back | press (a dialog's button) | quit; an empty line shows the screen again";

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: PhoneHost <device id>");
    return 1;
}
var phone = new Phone(args[0]);
phone.Updated += () => Console.Write(phone.Screen());
phone.Launch(typeof(Attendance.MainActivity).Assembly);
Console.WriteLine(help);
Console.Write(phone.Screen());
string line;
while (phone.Current != null && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    try
    {
        switch (words.Length == 0 ? "" : words[0])
        {
            case "tap":
                phone.Tap(phone.IdOf(words[1]));
                break;
            case "type":
                phone.Type(phone.IdOf(words[1]), words.Length > 2 ? words[2] : "");
                break;
            case "fix":
                phone.Fix(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "back":
                phone.Back();
                break;
            case "press":
                phone.Press();
                break;
            case "quit":
                return 0;
            case "":
                break;
            default:
                Console.WriteLine(help);
                continue;
        }
    }
    catch (Exception ex)
    {
        Console.WriteLine("? " + ex.Message + "\n" + help);
        continue;
    }
    if (phone.Current != null)
    {
        Console.Write(phone.Screen());
    }
}
return 0;
