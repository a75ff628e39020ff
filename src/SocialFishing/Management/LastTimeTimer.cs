using System;

namespace SocialFishing.Management
{
/// <summary>
/// A period counted from a last time that the data source keeps (in the saved profile): ready once
/// the period has passed since it. Update reads the clock; Reset starts the period anew.
/// </summary>
public class LastTimeTimer : ITimerProperties
{
    public interface IDataSource
    {
        DateTime LastTime { get; set; }

        int PeriodSeconds { get; }
    }

    public LastTimeTimer(IDataSource dataSource)
    {
        m_dataSource = dataSource;
        Update();
    }

    public void Update()
    {
        TimeTotal = TimeSpan.FromSeconds(m_dataSource.PeriodSeconds);
        TimeSpan elapsed = MainTimer.Now - m_dataSource.LastTime;
        TimeLeft = elapsed >= TimeTotal ? TimeSpan.Zero : TimeTotal - elapsed;
    }

    public void Reset()
    {
        m_dataSource.LastTime = MainTimer.Now;
        Update();
    }

    public bool IsReady
    {
        get { return TimeLeft <= TimeSpan.Zero; }
    }

    public TimeSpan TimeLeft { get; private set; }

    public TimeSpan TimeTotal { get; private set; }

    IDataSource m_dataSource;
}
}
