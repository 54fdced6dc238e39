// Stands in for the game's server (not rebuilt): the state of one account, kept in memory.
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>One player's state; the acts of Server read and change it under the server's lock.</summary>
    class Account
    {
        public int Uid, RegTime, LastLogin, LastServer, Day;
        public string Name, Password, ClientData = "";
        /// <summary>Cash and FreeCash are two parts, allcash and freecash, which the client adds up.</summary>
        public int Level = 1, Exp, HonorLevel = 1, HonorPoint, Gas, Steel, Shell, Cash, FreeCash;
        public int DefaultTank, BattleTutorial;
        public readonly Dictionary<int, Tank> Tanks = new Dictionary<int, Tank>();
        public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
        public readonly Dictionary<int, int> Chips = new Dictionary<int, int>();
        public readonly Dictionary<int, int> Equips = new Dictionary<int, int>();
        /// <summary>Task id to [finishNum, status]; status 0..3 as UserTask reads it.</summary>
        public readonly Dictionary<int, int[]> Tasks = new Dictionary<int, int[]>();
        /// <summary>Section id to the best star count won there.</summary>
        public readonly Dictionary<int, int> Stars = new Dictionary<int, int>();
        /// <summary>Section ids start at 0 as the campaign screen counts them; Battle is the section being fought, -1 none.</summary>
        public int MaxSection, CurrentSection, Battle = -1, BattleSeq;
        public int SignDays, SignDay;
        public readonly List<Mail> Mails = new List<Mail>();
        public readonly Dictionary<int, Expedition> Expeditions = new Dictionary<int, Expedition>();
        /// <summary>Goods id to units bought ever and today; lottery goods id to the end of its free-draw cooldown.</summary>
        public readonly Dictionary<int, int> Bought = new Dictionary<int, int>(), BoughtToday = new Dictionary<int, int>(), FreeDrawAt = new Dictionary<int, int>();
        /// <summary>PVP battles not yet rewarded (counted by the TCP battle server); boxes opened since the last reward.</summary>
        public int PvpPending, BoxesOpened = 4;
    }

    /// <summary>An owned tank: its config id and the equipment in slots 1..5 (TankEquipType).</summary>
    class Tank
    {
        public int Id, TankId;
        public readonly int[] Equip = new int[6];
    }

    class Mail
    {
        public int Id, SendTime, Type;
        public string Title, Content, Sender;
        public List<int> Rewards;
    }

    /// <summary>Status -1 idle, 0 under way, 1 back and waiting for its reward (ExpeditionStatus Idle, Ready, Completed).</summary>
    class Expedition
    {
        public int Id, Status = -1, EndTime;
        public readonly int[] Team = new int[4];
    }
}
