using System;

namespace Chocoat.Example
{
    /// <summary>
    /// Chocoat の使用例です。接続中のサーバーとチャンネルを表示し、メッセージを送ってニックを変えます。
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // The using block disposes the component on every exit, including the early return
            // when CHOCOA is not found.
            using (var chocoat = new ChocoatComponents())
            {
                chocoat.MessageEvent += (sender, e) => Console.WriteLine("message: {0}", e);
                chocoat.IRCNickEvent += (sender, e) => Console.WriteLine("nick: {0} -> {1}", e.OldNick, e.NewNick);

                if (!chocoat.Start())
                {
                    Console.WriteLine("CHOCOA was not found.");
                    return;
                }
                chocoat.SupportMessageEvent = true;
                chocoat.SupportIRCEvent = true;

                Console.WriteLine("CHOCOA {0}", chocoat.Version);
                // Each title is turned into its server ID, which the other calls take.
                foreach (string server in chocoat.GetConnectedServerList())
                {
                    int serverID = chocoat.FindServerID(server);
                    string nick = chocoat.GetNick(serverID);
                    Console.WriteLine("{0} (ID {1}) as {2}", server, serverID, nick);

                    string[] channels = chocoat.GetChannelList(serverID);
                    foreach (string channel in channels)
                    {
                        Console.WriteLine("  {0}: {1}", channel, string.Join(" ", chocoat.GetChannelUserList(serverID, channel)));
                    }

                    chocoat.SendPrivateMessage(serverID, channels[0], "Hello from Chocoat.");
                    // The new nick is the current one with "_" appended, so "nick" becomes
                    // "nick_".
                    chocoat.ChangeNick(serverID, nick + "_");
                }
            }
        }
    }
}
