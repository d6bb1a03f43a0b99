/*
 * Draws an immediate-mode GUI overlay showing the in-memory log buffer of BaseLogSystem, filtered
 * by module tag and by level. OnShow draws the file and console toggles, pushes their values to
 * LogSystem, then draws a module toolbar built from BaseLogSystem.ModelName and a level toolbar
 * whose choice selects how the buffer text is filtered. All state lives in static fields, so
 * selections and the scroll position persist across frames and are shared by every caller.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;

namespace com.Log.plugin
{
    public class IDebug
    {
        static private bool bFileLog = true;
        static private bool bConsoleLog = true;
        /// <summary>
        /// nSelectIndex indexes modelName for the module tab; nSelectIndex_c indexes barRes_c for
        /// the level tab.
        /// </summary>
        static private int nSelectIndex = 0;
        static private int  nSelectIndex_c = 0;
        /// <summary>
        /// Tab order differs from Log_Type: index 1 is Warn, 2 Info, 3 Error, 4 Debug and 5 Assert,
        /// as mapped in __CreateConsoleUI.
        /// </summary>
        static private string[] barRes_c = { "All","warning","Info", "Error" ,"Debug","Assert" };
        
        /// <summary>
        /// Read again on every pass, so module tags first logged later get their tab; index 0 is
        /// always "All".
        /// </summary>
        static string[] modelName = BaseLogSystem.ModelName();

        /// <summary>
        /// Shared by every tab, so switching tabs keeps the scroll offset.
        /// </summary>
        static private Vector2 scrollPosition;

        /// <summary>
        /// Nothing is drawn until ShowLogUI(true) sets this.
        /// </summary>
        static private bool bShowLog = false;

        static public void ShowLogUI(bool showLog)
        {
            bShowLog = showLog;
        }

        /// <summary>
        /// GUILayout calls are valid only during OnGUI, so this has to be called from an OnGUI
        /// method.
        /// </summary>
        public static void OnShow()
        {
            // The file and console switches show the log system's state and are pushed back to it
            // on every GUI pass while the overlay is shown, so a flag set elsewhere holds.
            if (bShowLog)
            {
                _CreateSettingUI();
                log.LogSystem.FileLogFlag(bFileLog);
                log.LogSystem.ConsoleLogFlag(bConsoleLog);
                _CreateModelSelector();
            }
        }
        static private void _CreateModelSelector()
        {
            // Toolbar returns the clicked index, always within modelName; the list only grows, so
            // the index stays usable when it is read again.
            modelName = BaseLogSystem.ModelName();
            nSelectIndex = GUILayout.Toolbar(nSelectIndex, modelName, GUILayout.Width(300), GUILayout.Height(20));
            if (nSelectIndex < 0 && nSelectIndex > modelName.Length) return;
            __CreateConsoleUI(modelName[nSelectIndex]);
        }
        /// <summary>
        /// Case 0 draws nothing when PrintLog is false or the buffer is empty, while the other tabs
        /// always draw a scroll view, possibly empty.
        /// </summary>
        static private void __CreateConsoleUI(string sModelName)
        {
            nSelectIndex_c = GUILayout.Toolbar(nSelectIndex_c, barRes_c, GUILayout.Width(Screen.width), GUILayout.Height(20));
            switch (nSelectIndex_c)
            {
                //全部
                case 0:
                    if (BaseLogSystem.PrintLog)
                    {
                        if (BaseLogSystem.StrLogInfo.Length > 0 && bShowLog)
                        {
                            StringBuilder sBuild = new StringBuilder();
                            // Exception text lines carry no tag, so a module filter leaves them
                            // out, while the All module keeps every line.
                            string[] strSpl = BaseLogSystem.StrLogInfo.ToString().Split('\n');

                            if (sModelName != "" && sModelName != "All")  //查看某个模块
                            {
                                foreach (string spl in strSpl)
                                {
                                    // Matches the "[name]" tag, as _GetLogText does.
                                    if (spl.Contains("[" + sModelName + "]"))
                                    {
                                        sBuild.Append(spl);
                                        sBuild.Append("\n");
                                    }
                                }
                            }
                            else
                            {
                                foreach (string spl in strSpl)
                                {
                                    sBuild.Append(spl);
                                    sBuild.Append("\n");
                                }
                            }

                            _PrintLogText(sBuild.ToString());
                        }
                    }

                    break;
                case 1:

                    _PrintLogText(_GetLogText(Log_Type.LT_Warn, sModelName));
                    break;
                case 2:

                        _PrintLogText(_GetLogText(Log_Type.LT_Info, sModelName));
                        break;
                case 3:
                        _PrintLogText(_GetLogText(Log_Type.LT_Error, sModelName));
                        break;
                case 4:
                    _PrintLogText(_GetLogText(Log_Type.LT_Debug, sModelName));
                    break;
                case 5:
                    _PrintLogText(_GetLogText(Log_Type.LT_Assert, sModelName));
                    break;

            }

        }
        /// <summary>
        /// Keeps lines containing the level tag; for a module other than All they must also contain
        /// "[module]". An empty module name leaves mStr empty, and Contains("") is true, so that
        /// case filters by level only, as All does.
        /// </summary>
        static private string _GetLogText(Log_Type type,string sModelName)
        {
            StringBuilder sBuild = new StringBuilder();
            string[] strSpl = BaseLogSystem.StrLogInfo.ToString().Split('\n');
            string typeStr = _GetLogTypeString(type);
            string mStr = "";
            if (sModelName != "")
            {
                if (sModelName == "All")
                {
                    foreach (string spl in strSpl)
                    {
                        if (spl.Contains(typeStr))
                        {
                            sBuild.Append(spl);
                            sBuild.Append("\n");
                        }
                    }
                    return sBuild.ToString();
                }
                mStr = "[" + sModelName + "]";
            }
            foreach (string spl in strSpl)
            {
                if (spl.Contains(typeStr) && spl.Contains(mStr))
                {
                    sBuild.Append(spl);
                    sBuild.Append("\n");
                }
            }
            return sBuild.ToString();
        }
        /// <summary>
        /// Returns the bracketed level text BaseLogSystem writes into each line; an unknown type
        /// yields "", which every line contains.
        /// </summary>
        static private string _GetLogTypeString(Log_Type type)
        {
            switch(type)
            {
                case Log_Type.LT_Debug:
                    return "[Debug]";
                case Log_Type.LT_Info:
                    return "[Info]";
                 case Log_Type.LT_Warn:
                    return "[Warn]";
                  case Log_Type.LT_Error:
                    return "[Error]";
                  case Log_Type.LT_Assert:
                    return "[Assert]";
                default:
                    return "";
            }
        }
        static private void _PrintLogText(string str)
        {
            // Sized to the screen width and to the screen height minus 60 pixels; scrollPosition
            // is written back so the offset carries into the next frame.
            scrollPosition = GUILayout.BeginScrollView(scrollPosition,GUILayout.Width(Screen.width), GUILayout.Height(Screen.height - 60));
            GUILayout.Label(str);
            GUILayout.EndScrollView();
        }
        static private void _CreateSettingUI()
        {
            GUILayout.BeginVertical(GUILayout.Width(400), GUILayout.Height(50));
            // The toggle result is only stored here; OnShow applies it after this returns.
            bFileLog = GUILayout.Toggle(BaseLogSystem.bEnableFileLog, "日志保存到文件");
            bConsoleLog = GUILayout.Toggle(BaseLogSystem.bEnableConsoleLog, "日志打印到控制台");
            GUILayout.EndVertical();
        }
    }
}
