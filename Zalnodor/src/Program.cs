using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

using Zalnodor.Utility;
using Zalnodor.Music.File;
using Zalnodor.Win32;

namespace Zalnodor
{
  static class Program
  {
    /// <summary>
    /// Holds the named mutex for the whole run so a second copy started meanwhile sees it as owned
    /// and defers to this one.
    /// </summary>
    private static Mutex mutexObject = null;

    /// <summary>
    /// アプリケーションのメイン エントリ ポイントです。
    /// </summary>
    [STAThread]
    static void Main()
    {
      ExceptionLog.FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "solbetor_exception_log.txt");

      // 再起動チェック、		
      mutexObject = CreateMutexObject();
      // Null only when creation failed and the message was already shown, so the program quits
      // without starting.
      if (mutexObject == null)
      {
        return;
      }
      // A zero timeout never blocks: if another copy already owns the mutex, this one goes
      // straight to waking that window and exits.
      if (mutexObject.WaitOne(0, false) && LockInstanceFile())
      {
        // Mono posts every BackgroundWorker report through one control that the first thread to make
        // a control creates: that is this thread, not a QuickTime thread, whose wait reads no messages.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        QTThread.Initialize();

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        MainFrameForm mainFrameForm = null;
        try
        {
          mainFrameForm = new MainFrameForm();
          RecordMainWindowHandle(mainFrameForm.Handle);
          Application.Run(mainFrameForm);
        }
        catch (Exception ex)
        {
          ExceptionLog.Write(ex, "Exception Exit");

          StringWriter stringWriter = new StringWriter();
          stringWriter.Write(Zalnodor.Properties.Resources.String_Message_ErrorHasOccurred);
          stringWriter.WriteLine(Zalnodor.Properties.Resources.String_Message_ApplicationWillBeTerminated);
          stringWriter.WriteLine();
          stringWriter.WriteLine(ex.Message);
          stringWriter.Flush();
          string message = stringWriter.ToString();

          MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
          try
          {
            if (mainFrameForm != null)
            {
              mainFrameForm.StopWorkerThreads();
            }
            // QTThread is shut down only after the form's worker threads are stopped, mirroring
            // its start before the form was built.
            QTThread.Terminate();
          }
          finally
          {
            // Released in an inner finally so the mutex is freed even if stopping worker threads
            // or QTThread throws.
            mutexObject.ReleaseMutex();
          }
        }
      }
      else
      {
        try
        {
          // 同じプロセスが立ち上がっているか確認
          Process previousProcess = GetPreviousProcess();
          IntPtr hWnd = IntPtr.Zero;
          if (previousProcess != null)
          {
            // 起動済みのプロセスが発見できた
            hWnd = previousProcess.MainWindowHandle;
          }
          // Mono names other copies "mono-sgen" and gives no main window handle for another
          // process, so the handle the first copy recorded is used.
          if (hWnd == IntPtr.Zero)
          {
            hWnd = ReadMainWindowHandle();
          }
          if (hWnd != IntPtr.Zero)
          {
            // 起動済みプロセスのメインウィンドウを前面に持ってくる
            WakeupAlreadyStartedWindow(hWnd);
          }
        }
        finally
        {
          // The second copy never owned the mutex, so it only closes its handle rather than
          // releasing it.
          mutexObject.Close();
        }
      }
    }

    /// <summary>
    /// Mono's named mutexes are local to one process, so a lock on a file named after the product
    /// also marks the running copy; the lock ends with the process.
    /// </summary>
    private static FileStream instanceLock = null;

    private static string InstanceLockPath
    {
      get { return Path.Combine(Path.GetTempPath(), Application.ProductName + "." + Environment.UserName + ".lock"); }
    }

    private static bool LockInstanceFile()
    {
      try
      {
        instanceLock = new FileStream(InstanceLockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
        instanceLock.Lock(0, 1);
        // A handle left by an earlier run names no window until this run records its own.
        RecordMainWindowHandle(IntPtr.Zero);
        return true;
      }
      catch (IOException)
      {
        return false;
      }
    }

    /// <summary>
    /// The main window's handle is kept after the locked first byte of the instance file, where a
    /// second copy can read it.
    /// </summary>
    private static void RecordMainWindowHandle(IntPtr hWnd)
    {
      byte[] bytes = BitConverter.GetBytes(hWnd.ToInt64());
      instanceLock.Position = 1;
      instanceLock.Write(bytes, 0, bytes.Length);
      instanceLock.Flush();
    }

    private static IntPtr ReadMainWindowHandle()
    {
      using (FileStream stream = new FileStream(InstanceLockPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
      {
        byte[] bytes = new byte[8];
        stream.Position = 1;
        return stream.Read(bytes, 0, bytes.Length) == bytes.Length ? new IntPtr(BitConverter.ToInt64(bytes, 0)) : IntPtr.Zero;
      }
    }

    public static Mutex CreateMutexObject()
    {
      Mutex mutexObject = null;

      try
      {
        // The mutex is named after the product name, so every copy built with that name shares it.
        mutexObject = new Mutex(false, Application.ProductName);
      }
      catch (ApplicationException aex)
      {
        MessageBox.Show(aex.Message, Application.ProductName);
      }

      return mutexObject;
    }

    public static Process GetPreviousProcess()
    {
      Process currentProcess = Process.GetCurrentProcess();

      // Matching by process name alone is not enough; the loop also skips this process and
      // requires the same executable path.
      Process[] processes = Process.GetProcessesByName(currentProcess.ProcessName);
      foreach (Process process in processes)
      {
        // 自分のプロセスかどうかをIDでチェック
        if (process.Id != currentProcess.Id)
        {
          // フルパスで自分と同じパスかどうかをチェック
          int compareResults = String.Compare(process.MainModule.FileName, currentProcess.MainModule.FileName, true);
          if (compareResults == 0)
          {
            return process;
          }
        }
      }

      return null;
    }

    public static void WakeupAlreadyStartedWindow(IntPtr hWnd)
    {
      if (Win32API.IsIconic(hWnd))
      {
        // 9 is passed to ShowWindowAsync only for a minimized window, so it is restored before
        // being brought forward.
        Win32API.ShowWindowAsync(hWnd, 9);
      }
      Win32API.SetForegroundWindow(hWnd);
    }
  }
}
