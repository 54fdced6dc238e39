/*
 * Defines two serializable configuration records, TankequipCfg and TankmanCfg, each a flat set of
 * public fields. TankequipCfg.ReadFromJson fills every field from a JSON object whose keys match
 * the field names. It parses the numbers, casts the strings, and uses TKDataParser.JsonToIntList
 * for its one list field. TankmanCfg declares its fields in the same style.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

namespace TKData
{
    /// <summary>
    /// Serializable lets Unity and .NET serializers store the public fields, while ReadFromJson
    /// sets them all together from JSON.
    /// </summary>
    [System.Serializable]
    public class TankequipCfg
    {
        /// <summary>
        /// Filled from the tankequipid key. Like every int field here, it goes through int.Parse of
        /// the JSON value's text.
        /// </summary>
        public       int                tankequipid             ;
        /// <summary>
        /// One of the three string fields, along with equipname and tankequipurl, that are read by
        /// explicit cast instead of being parsed.
        /// </summary>
        public       string             resourceid              ;
        public       int                nexttankequipid         ;
        /// <summary>
        /// The only list field. It is null when the JSON value is not an array, and elements that
        /// do not parse as int are dropped.
        /// </summary>
        public       List<int>          matchtankids            ;
        public       int                equiptype               ;
        public       string             equipname               ;
        public       int                equiplv                 ;
        public       int                equiplvmax              ;
        public       int                equipquality            ;
        public       int                weight                  ;
        public       int                gascost                 ;
        public       int                shellcost               ;
        public       int                steelcost               ;
        public       int                tracktype               ;
        public       int                damage                  ;
        public       int                penetration             ;
        public       int                reloadcd                ;
        public       int                critical                ;
        public       int                aimmingtime             ;
        public       int                turrettraversespeed     ;
        public       int                maxaim                  ;
        public       int                minaim                  ;
        public       int                moveminaim              ;
        public       int                viewrange               ;
        public       int                hp                      ;
        public       int                armor                   ;
        public       int                resist                  ;
        public       int                ricochet                ;
        public       int                speed                   ;
        public       int                traversespeed           ;
        public       int                maxload                 ;
        public       int                offroad                 ;
        public       int                power                   ;
        public       int                climbing                ;
        public       int                backspeed               ;
        public       int                controllability         ;
        public       int                steelnum                ;
        public       int                cashnum                 ;
        public       string             tankequipurl            ;
        /// <summary>
        /// breakShellNum, breakSteelNum and breakGasNum are read last, so a failure on any earlier
        /// key leaves them at their previous values.
        /// </summary>
        public       int                breakShellNum           ;
        public       int                breakSteelNum           ;
        public       int                breakGasNum             ;
        
        /// <summary>
        /// Assignments run in field order and stop at the first exception, so a bad record leaves
        /// the object partly overwritten. Fields before the failing key hold new values, and the
        /// rest keep their old ones.
        /// </summary>
        public void ReadFromJson(JsonData data)
        {
            // Converting through ToString accepts both a JSON number and a numeric string such as
            // "12". Text that is not an integer, such as "1.5", or a number beyond int range makes
            // int.Parse throw.
            tankequipid                 =  int.Parse(data["tankequipid"].ToString());
            // The cast needs a JSON string; a number here throws instead of being converted.
            resourceid                  =  (string)data["resourceid"];
            // A missing key throws from the JsonData indexer before any parsing happens.
            nexttankequipid             =  int.Parse(data["nexttankequipid"].ToString());
            // Unlike the int fields, a malformed value here does not throw: a non-array gives null
            // after an error log.
            matchtankids                =  TKDataParser.JsonToIntList(data["matchtankids"]);
            equiptype                   =  int.Parse(data["equiptype"].ToString());
            equipname                   =  (string)data["equipname"];
            equiplv                     =  int.Parse(data["equiplv"].ToString());
            equiplvmax                  =  int.Parse(data["equiplvmax"].ToString());
            equipquality                =  int.Parse(data["equipquality"].ToString());
            weight                      =  int.Parse(data["weight"].ToString());
            gascost                     =  int.Parse(data["gascost"].ToString());
            shellcost                   =  int.Parse(data["shellcost"].ToString());
            steelcost                   =  int.Parse(data["steelcost"].ToString());
            tracktype                   =  int.Parse(data["tracktype"].ToString());
            damage                      =  int.Parse(data["damage"].ToString());
            penetration                 =  int.Parse(data["penetration"].ToString());
            reloadcd                    =  int.Parse(data["reloadcd"].ToString());
            critical                    =  int.Parse(data["critical"].ToString());
            aimmingtime                 =  int.Parse(data["aimmingtime"].ToString());
            turrettraversespeed         =  int.Parse(data["turrettraversespeed"].ToString());
            maxaim                      =  int.Parse(data["maxaim"].ToString());
            minaim                      =  int.Parse(data["minaim"].ToString());
            moveminaim                  =  int.Parse(data["moveminaim"].ToString());
            viewrange                   =  int.Parse(data["viewrange"].ToString());
            hp                          =  int.Parse(data["hp"].ToString());
            armor                       =  int.Parse(data["armor"].ToString());
            resist                      =  int.Parse(data["resist"].ToString());
            ricochet                    =  int.Parse(data["ricochet"].ToString());
            speed                       =  int.Parse(data["speed"].ToString());
            traversespeed               =  int.Parse(data["traversespeed"].ToString());
            maxload                     =  int.Parse(data["maxload"].ToString());
            offroad                     =  int.Parse(data["offroad"].ToString());
            power                       =  int.Parse(data["power"].ToString());
            climbing                    =  int.Parse(data["climbing"].ToString());
            backspeed                   =  int.Parse(data["backspeed"].ToString());
            controllability             =  int.Parse(data["controllability"].ToString());
            steelnum                    =  int.Parse(data["steelnum"].ToString());
            cashnum                     =  int.Parse(data["cashnum"].ToString());
            // Read by cast like resourceid, so it must also be a JSON string.
            tankequipurl                =  (string)data["tankequipurl"];
            breakShellNum               =  int.Parse(data["breakShellNum"].ToString());
            breakSteelNum               =  int.Parse(data["breakSteelNum"].ToString());
            // Last assignment; reaching it means every key before it was present and valid.
            breakGasNum                 =  int.Parse(data["breakGasNum"].ToString());
        }
    }

    /// <summary>
    /// Serializable record of plain int and string fields that can be set directly or by Unity
    /// serialization.
    /// </summary>
    [System.Serializable]
    public class TankmanCfg
    {
        public int        tankmanid                       ;
        public int        quality                         ;
        public string     name                            ;
        public string     desc                            ;
        public int        job                             ;
        public string     jobdesc                         ;
        public string     tankmanurl                      ;
        public int        maxlv                           ;
        public int        leadship                        ;
        public int        detect                          ;
        public int        drive                           ;
        public int        adjust                          ;
        public int        reloadcd                        ;
        public int        critical                        ;
        public int        aiming                          ;
        public int        accuracy                        ;
        public int        gradeuplv                       ;
        public int        gradeupitem1                    ;
        public int        item1num                        ;
        public int        gradeupitem2                    ;
        public int        item2num                        ;
        public int        gradeupitem3                    ;
        public int        item3num                        ;
        public int        gradeupitem4                    ;
        public int        item4num                        ;
        public int        gradeupcoin                     ;
        public int        gradeupcash                     ;
        public int        nexttankmanid                   ;
        public int        skill1                          ;
        public int        skill2                          ;
        public int        skill3                          ;

        public void ReadFromJson(JsonData data)
        {

        }
    }
}
