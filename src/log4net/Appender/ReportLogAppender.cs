using System;
using log4net;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using log4net.Appender;

namespace log4net.Appender
{
	/// <summary>
	/// Implementation of the <see cref="IAppender"/> interface that generates log reports.
	/// </summary>
	/// <remarks>
	/// This appender logs message when log level is greter or equal than ERROR
	/// </remarks>
	public class ReportLogAppender : AppenderSkeleton 
	{
        /// <summary>
        /// This logger is separate from the appender. If its messages reach this appender again,
        /// Append will run again.
        /// </summary>
        private static ILog LOG = LogManager.GetLogger(typeof(ReportLogAppender));

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ReportLogAppender"/> class 
		/// </summary>
		/// <remarks>
		/// The instance of the <see cref="ReportLogAppender"/> is constructed
		/// </remarks>
		public ReportLogAppender() 
		{
		}
        
        /// <summary>
        /// Obsolete. Initializes a new instance of the <see cref="ReportLogAppender"/>
        /// class with specified layout.
        /// </summary>
        /// <param name="layout">
        /// The layout to use with this appender.
        /// </param>
        /// <remarks>
        /// The instance of the <see cref="ReportLogAppender"/> is constructed with specified Layout.
        /// </remarks>
        [Obsolete("Instead use the default constructor and set the Layout property")]
        public ReportLogAppender(ILayout layout)
            : this(layout, false)
        {
        }

        /// <summary>
        /// Obsolete. Initializes a new instance of the <see cref="ReportLogAppender"/>
        /// class with specified layout.
        /// </summary>
        /// <param name="layout">
        /// The layout to use with this appender.
        /// </param>
        /// <param name="writeToErrorStream">
        /// Not used.
        /// </param>
        /// <remarks>
        /// The instance of the <see cref="ReportLogAppender"/> is constructed with specified Layout.
        /// </remarks>
        [Obsolete("Instead use the default constructor and set the Layout & Target properties")]
        public ReportLogAppender(ILayout layout, bool writeToErrorStream)
        {
            Layout = layout;
        }

		#endregion Constructors
		
		#region Override implementation of AppenderSkeleton

        /// <summary>
        /// This method is called by the <see cref="AppenderSkeleton.DoAppend(LoggingEvent)"/> method.
        /// </summary>
        /// <param name="loggingEvent">the event to log</param>
        /// <remarks>
        /// <para>The <c>ReportLogAppender</c> logs the actual user profile and
        /// sends a log report unless the user is marked as a cheater.
        /// </para>
        /// </remarks>
        override protected void Append (LoggingEvent loggingEvent)
        {
            // Logs the current profile as JSON before the report is sent, so the report includes
            // it. A failed serialization is logged and the report still goes out.
            if (GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile() != null)
            {
                try
                {
                    LOG.Info ("The actual profile: " + SocialFishing.UserProfile.ProfileDeserializer.GetInstance ().SerializeProfile2JSON (GameObjectGameSingleton<UserProfileManager>.GetInstance ().GetProfile ()));
                } catch (Exception e)
                {
                    LOG.Info ("The actual profile parsing failed: " + e);
                }
            } else
            {
                LOG.Info("The actual profile is not set");
            }

            // A report is sent when there is no profile, or when the profile is not marked as a
            // cheater.
            if (GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile() == null
                || !GameObjectGameSingleton<UserProfileManager>.GetInstance().GetProfile().IsCheater)
            {
                // Before the profile manager has initialized, the report is tagged
                // "not_authorized" instead of a user id.
                LogReport.SendReport(!GameObjectGameSingleton<UserProfileManager>.GetInstance().IsInitialized() ? "not_authorized" : GameObjectGameSingleton<UserProfileManager>.GetInstance().GetUserID());
            }
    	}

		/// <summary>
		/// Gets a value indicating if this appender requires a <see cref="Layout"/> to be set.
		/// </summary>
		/// <value>
		/// <c>true</c>, <see cref="ReportLogAppender"/> requires a <see cref="Layout"/> to be set.
		/// </value>
		/// <remarks>
		/// <para>
		/// In the rendered Javadoc, the <see cref="IAppender.RequiresLayout" /> property
		/// is not visible. If the property is publicly available, e.g. when the rendered code 
		/// is opened in Visual Studio, the property is documented here.
		/// </para>
		/// </remarks>
		override protected bool RequiresLayout 
		{
			// A Layout has to be configured, or log4net will not activate this appender.
			get { return true; }
		}
		#endregion Override implementation of AppenderSkeleton
	}
}
