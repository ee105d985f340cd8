using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MetroLog;
using Rank.Gardevex.Application.Core.Caching;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.ViewModels
{
	/// <summary>
	/// This is an abstract base class offering base functionality to all view models inherited from it.
	/// </summary>
	public abstract class ViewModelBase : PropertyChangedBase, IDisposable 
	{
		/// <summary>
		/// Hidden from debugger variable windows; the same holds for every field marked this way.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ILogger _logger;
		/// <summary>
		/// This counter and the one below are the working counts changed by the reference-count
		/// methods. The "_published" fields back the bound properties that publish them.
		/// </summary>
		private int _asyncTaskReferenceCount;
		private int _activityIndicatorReferenceCount;
		/// <summary>
		/// Static, so indicator updates from every view model instance serialize on this one lock.
		/// </summary>
		private static readonly object _lock = new object();
		private bool _isInitialized;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IBusinessService _businessService;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IPlatformSpecificProvider _platformSpecificProvider;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IPubSub _pubSub;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ISessionService _sessionService;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ITheme _theme;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ICacheService _cacheService;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private INavigationManager _navigationManager;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IApplicationConfiguration _configuration;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IAnalyticsService _analyticsService;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object _navigationParameter;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _publishedAsyncTaskReferenceCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _publishedActivityIndicatorReferenceCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObservableCollection<CancellationTokenSource> _cancellationTokenSources;
		/// <summary>
		/// Static, so once any view model has shown the Android Twitter prompt, no view model in
		/// this process shows it again.
		/// </summary>
		private static bool _shouldAskTwitterNavigate = true;

		/// <summary>
		/// Creates the instance of the <see cref="ViewModelBase" /> class.
		/// </summary>
		protected ViewModelBase()
		{
			// GetType() gives the concrete derived type, so log entries carry the subclass name.
			// Dependency properties are not injected yet here, so only static services can be
			// used.
			Logger = LogManagerFactory.DefaultLogManager.GetLogger(GetType());

			CancellationTokenSources = new ObservableCollection<CancellationTokenSource>();

			Logger.Debug("ViewModel {0} created.", this);
		}

		/// <summary>
		/// Gets or sets the logger object used for tracing.
		/// </summary>
		protected ILogger Logger
		{
			get { return _logger; }
			set
			{
				// Interface equality is reference equality, so assigning the same instance raises
				// no notification. The other setters follow the same rule.
				if (_logger == value)
				{
					return;
				}

				_logger = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the business service object.
		/// </summary>
		[Dependency]
		public IBusinessService BusinessService
		{
			get { return _businessService; }
			set
			{
				if (_businessService == value)
				{
					return;
				}

				_businessService = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the platform specific provider object.
		/// </summary>
		[Dependency]
		public IPlatformSpecificProvider PlatformSpecificProvider
		{
			get { return _platformSpecificProvider; }
			set
			{
				if (_platformSpecificProvider == value)
				{
					return;
				}

				_platformSpecificProvider = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the pub sub object.
		/// </summary>
		[Dependency]
		public IPubSub PubSub
		{
			get { return _pubSub; }
			set
			{
				if (_pubSub == value)
				{
					return;
				}

				_pubSub = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the session service object.
		/// </summary>
		[Dependency]
		public ISessionService SessionService
		{
			get { return _sessionService; }
			set
			{
				if (_sessionService == value)
				{
					return;
				}

				_sessionService = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the theme.
		/// </summary>
		[Dependency]
		public ITheme Theme
		{
			get { return _theme; }
			set
			{
				if (_theme == value)
				{
					return;
				}

				_theme = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the caching service.
		/// </summary>
		[Dependency]
		public ICacheService CacheService
		{
			get { return _cacheService; }
			set
			{
				if (_cacheService == value)
				{
					return;
				}

				_cacheService = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the navigation manager.
		/// </summary>
		[Dependency]
		public INavigationManager NavigationManager
		{
			get { return _navigationManager; }
			set
			{
				if (_navigationManager == value)
				{
					return;
				}

				_navigationManager = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets application configuration.
		/// </summary>
		[Dependency]
		public IApplicationConfiguration Configuration
		{
			get { return _configuration; }
			set
			{
				if (_configuration == value)
				{
					return;
				}

				_configuration = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the analytics service.
		/// </summary>
		/// <value>
		/// The analytics service.
		/// </value>
		[Dependency]
		public IAnalyticsService AnalyticsService
		{
			get { return _analyticsService; }
			set
			{
				if (_analyticsService == value)
				{
					return;
				}

				_analyticsService = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the navigation parameter.
		/// </summary>
		public object NavigationParameter
		{
			get { return _navigationParameter; }
			private set
			{
				if (_navigationParameter == value)
				{
					return;
				}

				_navigationParameter = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets the async task reference count.
		/// </summary>
		public int AsyncTaskReferenceCount
		{
			get { return _publishedAsyncTaskReferenceCount; }
			private set
			{
				if (_publishedAsyncTaskReferenceCount == value)
				{
					return;
				}

				_publishedAsyncTaskReferenceCount = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets the activity indicator reference count.
		/// </summary>
		public int ActivityIndicatorReferenceCount
		{
			get { return _publishedActivityIndicatorReferenceCount; }
			set
			{
				if (_publishedActivityIndicatorReferenceCount == value)
				{
					return;
				}

				_publishedActivityIndicatorReferenceCount = value;
				// ActivityIndicatorVisible is computed from this count, so bindings to it must be
				// told it changed too.
				RaisePropertyChanged("ActivityIndicatorVisible");
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Gets a value indicating whether the activity indicator should be visible.
		/// </summary>
		public bool ActivityIndicatorVisible { get { return ActivityIndicatorReferenceCount > 0; } }

		/// <summary>
		/// Returns a command to run the given action asynchronously. The return command object has a Cancel method that will cancel the action.
		/// </summary>
		/// <param name="action">The action to execute.</param>
		/// <param name="manageActivityIndicator">Specifies whether the activity central service should manage the UI activity indicator.</param>
		/// <param name="runExclusive">Specifies whether the action should be executed while running all other tasks canceled (cancelable). Default; true.</param>
		/// <returns>The command object.</returns>
		protected CancellableCommand Do(Action action, bool manageActivityIndicator = true, bool runExclusive = true)
		{
			// The lambda calls RunAsync on every execution, so each run gets its own cancellation
			// source and reference count.
			return new CancellableCommand(() => RunAsync(action, manageActivityIndicator, runExclusive));
		}

		/// <summary>
		/// Returns a command to run the given action asynchronously. The return command object has a Cancel method that will cancel the action.
		/// </summary>
		/// <typeparam name="T">The type of the data that is being passed to the command when executed. (Usually a list item.)</typeparam>
		/// <param name="action">The action to execute.</param>
		/// <param name="manageActivityIndicator">Specifies whether the activity central service should manage the UI activity indicator.</param>
		/// <param name="runExclusive">Specifies whether the action should be executed while running all other tasks canceled (cancelable). Default; true.</param>
		/// <returns>The command object.</returns>
		protected CancellableCommand<T> Do<T>(Action<T> action, bool manageActivityIndicator = true, bool runExclusive = true)
		{
			// The parameter is captured per execution and passed into the action.
			return new CancellableCommand<T>(o => RunAsync(() => action(o), manageActivityIndicator, runExclusive));
		}

		/// <summary>
		/// Returns a command to run the given action asynchronously. The return command object has a Cancel method that will cancel the action.
		/// </summary>
		/// <param name="action">The action to execute.</param>
		/// <param name="manageActivityIndicator">Specifies whether the activity central service should manage the UI activity indicator.</param>
		/// <param name="runExclusive">Specifies whether the action should be executed while running all other tasks canceled (cancelable). Default; true.</param>
		/// <returns>The command object.</returns>
		protected CancellableCommand Do(Func<Task> action, bool manageActivityIndicator = true, bool runExclusive = true)
		{
			return new CancellableCommand(() => RunAsync(action, manageActivityIndicator, runExclusive));
		}

		/// <summary>
		/// Returns a command to run the given action asynchronously. The return command object has a Cancel method that will cancel the action.
		/// </summary>
		/// <typeparam name="T">The type of the data that is being passed to the command when executed. (Usually a list item.)</typeparam>
		/// <param name="action">The action to execute.</param>
		/// <param name="manageActivityIndicator">Specifies whether the activity central service should manage the UI activity indicator.</param>
		/// <param name="runExclusive">Specifies whether the action should be executed while running all other tasks canceled (cancelable). Default; true.</param>
		/// <returns>The command object.</returns>
		protected CancellableCommand<T> Do<T>(Func<T, Task> action, bool manageActivityIndicator = true, bool runExclusive = true)
		{
			return new CancellableCommand<T>(o => RunAsync(() => action(o), manageActivityIndicator, runExclusive));
		}

		/// <summary>
		/// Gets the list of all cancellation token sources that are currently in progress and associated with the current view model.
		/// </summary>
		public ObservableCollection<CancellationTokenSource> CancellationTokenSources
		{
			get { return _cancellationTokenSources; }
			private set
			{
				if (_cancellationTokenSources == value)
				{
					return;
				}

				_cancellationTokenSources = value;
				RaisePropertyChanged();
			}
		}

		/// <summary>
		/// Cancels all tasks running on the current view model.
		/// </summary>
		protected void CancelTasks()
		{
			Logger.Debug("Task cancellation started in {0}.", this);

			var cancelledTaskCount = 0;

			// Locks the same collection that RunCancellable adds to, so adding and this
			// enumeration never overlap.
			lock (CancellationTokenSources)
			{
				// Sources already cancelled stay in the collection but are skipped, so repeated
				// calls count each source at most once.
				foreach (var source in CancellationTokenSources.Where(source => !source.IsCancellationRequested))
				{
					// With true, the first exception thrown by a registered callback propagates at
					// once, ending this loop before the remaining sources are cancelled.
					source.Cancel(true);

					cancelledTaskCount++;
				}
			}

			Logger.Debug("Task cancellation finished in {0}, cancelled {1} tasks.", this, cancelledTaskCount);
		}

		/// <summary>
		/// Runs the given function allowing cancellation.
		/// </summary>
		/// <typeparam name="T">The return type of the given function.</typeparam>
		/// <param name="func">The function to be run.</param>
		/// <param name="manageActivityIndicator">Specifies whether the activity central service should manage the UI activity indicator.</param>
		/// <param name="runExclusive">Specifies whether the task should be run while running all other tasks canceled (cancelable). Default; true.</param>
		/// <param name="taskId">The unique identifier of the task.</param>
		/// <returns>The task object.</returns>
		private Task<T> RunCancellable<T>(Func<Task<T>> func, bool manageActivityIndicator = true, bool runExclusive = true, Guid taskId = new Guid())
		{
			// Every run counts as user activity for the session.
			SessionService.NotifyActivity();

			// The default Guid parameter equals Guid.Empty, so callers that pass no id get a fresh
			// one.
			if (taskId == Guid.Empty)
			{
				taskId = Guid.NewGuid();
			}

			Logger.Debug("Cancellable task started in {0} with id {1}.", this, taskId);

			var source = new CancellationTokenSource();

			lock (CancellationTokenSources)
			{
				CancellationTokenSources.Add(source);
			}

			// Counted before the task is queued, so the indicator turns on at once on the calling
			// thread.
			ManageAsyncTaskReferenceCount(manageActivityIndicator, true);

			// The token is not passed into func, so cancelling only prevents a task that has not
			// started yet; a running func continues.
			return Task.Run(async () =>
			{
				try
				{
					return await func();
				}
				finally
				{
					// In finally, so a faulted func still releases the counts taken above.
					ManageAsyncTaskReferenceCount(manageActivityIndicator, false);

					Logger.Debug("Cancellable task finished in {0} with id {1}.", this, taskId);
				}
			}, source.Token);
		}

		/// <summary>
		/// Runs the given function allowing cancellation.
		/// </summary>
		/// <param name="func">The function to be run.</param>
		/// <param name="manageActivityIndicator">Specifies whether the activity central service should manage the UI activity indicator.</param>
		/// <param name="runExclusive">Specifies whether the task should be run while running all other tasks canceled (cancelable). Default; true.</param>
		/// <param name="taskId">The unique identifier of the task.</param>
		/// <returns>The task object.</returns>
		private Task RunCancellable(Func<Task> func, bool manageActivityIndicator = true, bool runExclusive = true, Guid taskId = new Guid())
		{
			// Rethrowing t.Exception makes a failure surface as an AggregateException that wraps
			// the original AggregateException. A cancelled inner task has a null Exception and
			// completes here as true.
			return RunCancellable<bool>(() => func().ContinueWith(t => { if (t.Exception != null) { throw t.Exception; } return true; }), manageActivityIndicator, runExclusive, taskId);
		}

		/// <summary>
		/// Asynchronously runs the provided action.
		/// </summary>
		/// <param name="action">The action to be run asynchronously.</param>
		/// <param name="manageActivityIndicator">Specifies whether the activity central service should manage the UI activity indicator.</param>
		/// <param name="runExclusive">Specifies whether the task should be run while running all other tasks canceled (cancelable). Default; true.</param>
		/// <returns>The task object.</returns>
		public Task RunAsync(Action action, bool manageActivityIndicator = true, bool runExclusive = true)
		{
			// The action runs on the thread pool inside the outer pool task.
			return RunCancellable(async () => { await Task.Run(action); }, manageActivityIndicator, runExclusive);
		}

		/// <summary>
		/// Asynchronously runs the provided task function.
		/// </summary>
		/// <param name="func">The task function to be run asynchronously.</param>
		/// <param name="manageActivityIndicator">Specifies whether the activity central service should manage the UI activity indicator.</param>
		/// <param name="runExclusive">Specifies whether the task should be run while running all other tasks canceled (cancelable). Default; true.</param>
		/// <returns>The task object.</returns>
		public Task RunAsync(Func<Task> func, bool manageActivityIndicator = true, bool runExclusive = true)
		{
			return RunCancellable(func, manageActivityIndicator, runExclusive);
		}

		/// <summary>
		/// Asynchronously runs the provided task function.
		/// </summary>
		/// <typeparam name="T">The return type of the given function.</typeparam>
		/// <param name="func">The task function to be run asynchronously.</param>
		/// <param name="manageActivityIndicator">Specifies whether the activity central service should manage the UI activity indicator.</param>
		/// <param name="runExclusive">Specifies whether the task should be run while running all other tasks canceled (cancelable). Default; true.</param>
		/// <returns>The task object.</returns>
		public Task<T> RunAsync<T>(Func<Task<T>> func, bool manageActivityIndicator = true, bool runExclusive = true)
		{
			return RunCancellable(func, manageActivityIndicator, runExclusive);
		}

		/// <summary>
		/// Handles the error (exception) that was thrown while an async operation was running.
		/// Displays the error to the user and stops the activity indicator. 
		/// </summary>
		/// <param name="exception">The exception that was thrown.</param>
		private void Handle(Exception exception)
		{
			Logger.Error("Error occured in {0}: {1}.", this, exception);

			var aggregateException = exception as AggregateException;

			// Only the first inner exception of an aggregate is shown; the others appear only in
			// the log entry above.
			var actualException = aggregateException != null ? aggregateException.InnerExceptions.First() : exception;

			// Follows the chain to the innermost cause. For example, AggregateException →
			// AggregateException → HttpRequestException displays the HttpRequestException message.
			while (actualException.InnerException != null)
			{
				actualException = actualException.InnerException;
			}

			// Not awaited, so the indicator reset below happens while the message is still open.
			NavigationManager.ShowMessageBox("Error", actualException.Message, "OK", "");

			// Sets the count to zero even if other tasks still hold references. Their later
			// decreases are clamped at zero in ManageActivityIndicator.
			ResetActivityIndicator();
		}

		/// <summary>
		/// Increases the async task reference count.
		/// </summary>
		/// <param name="manageActivityIndicator">Specifies whether the activity indicator reference count should be managed given that this async call may 
		/// also participate in managing activity indicator status.</param>
		/// <param name="increase">Specifies whether to increase the async task reference count or decrease it.</param>
		public void ManageAsyncTaskReferenceCount(bool manageActivityIndicator, bool increase)
		{
			if (manageActivityIndicator)
			{
				ManageActivityIndicator(increase);
			}

			if (increase)
			{
				// Interlocked because increases and decreases come from thread-pool continuations.
				Interlocked.Increment(ref _asyncTaskReferenceCount);
			}
			else
			{
				Interlocked.Decrement(ref _asyncTaskReferenceCount);
			}

			AsyncTaskReferenceCount = _asyncTaskReferenceCount;

			// The app-wide flag needs both counts above zero. For example, one task started with
			// manageActivityIndicator false and no indicator references gives 1 and 0, so the flag
			// is false.
			GardevexApplication.Current.ActivityInProgress = _asyncTaskReferenceCount > 0 && _activityIndicatorReferenceCount > 0;
		}

		/// <summary>
		/// Manages the activity indicator.
		/// </summary>
		/// <param name="increase">Specifies whether to increase the activity indicator reference count.</param>
		private void ManageActivityIndicator(bool increase)
		{
			lock (_lock)
			{
				if (increase)
				{
					_activityIndicatorReferenceCount++;
				}
				else if (_activityIndicatorReferenceCount > 0)
				{
					_activityIndicatorReferenceCount--;
				}

				ActivityIndicatorReferenceCount = _activityIndicatorReferenceCount;

				Logger.Debug("Activitiy indicator reference changed to: {0}.", _activityIndicatorReferenceCount);
			}
		}

		/// <summary>
		/// Resets activity indicator for this view model.
		/// </summary>
		public void ResetActivityIndicator()
		{
			lock (_lock)
			{
				_activityIndicatorReferenceCount = 0;

				ActivityIndicatorReferenceCount = _activityIndicatorReferenceCount;

				Logger.Debug("Activitiy indicator reference reset to: {0}.", _activityIndicatorReferenceCount);
			}
		}

		/// <summary>
		/// Increases the activity indicator reference.
		/// </summary>
		public void IncreaseActivityIndicatorReference()
		{
			ManageActivityIndicator(true);
		}

		/// <summary>
		/// Decreases the activity indicator reference.
		/// </summary>
		public void DecreaseActivityIndicatorReference()
		{
			ManageActivityIndicator(false);
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is initialized.
		/// </summary>
		public bool IsInitialized
		{
			get { return _isInitialized; }
			set
			{
				if (_isInitialized == value)
				{
					return;
				}

				_isInitialized = value;
				RaisePropertyChanged();

				// Fires only on the change to true; setting true again returns early above and
				// does not refire.
				if (value)
				{
					// Copied to a local so an unsubscribe on another thread between the check and
					// the call cannot leave it null.
					var handler = Initialized;

					if (handler != null)
					{
						handler(this, new EventArgs());
					}
				}
			}
		}

		/// <summary>
		/// Occurs when view model has finished initializing itself (async initialization).
		/// </summary>
		public event EventHandler Initialized;

		/// <summary>
		/// Disposes of all resources used by this view model instance.
		/// </summary>
		public virtual void Dispose()
		{
			// Overrides run first, while this view model's tasks have not yet been cancelled.
			OnDestroy();

			Logger.Debug("ViewModel {0} destory phase done.", this);

			CancelTasks();

			Logger.Debug("ViewModel {0} disposed.", this);
		}

		/// <summary>
		/// Implement this method to set up view model instance for display.
		/// This should only be called by ViewModelBase class itself and nowhere else.
		/// </summary>
		/// <returns>
		/// Task that completes once async initialization has completed.
		/// </returns>
		public virtual Task Initialize()
		{
			return Task.FromResult(true);
		}

		/// <summary>
		/// Implement this method to set up view model instance for display.
		/// This should only be called by ViewModelBase class itself and nowhere else.
		/// </summary>
		/// <param name="navigationParameter">The value passed by the navigation service while navigating to this view model.</param>
		/// <returns>
		/// Task that completes once async initialization has completed.
		/// </returns>
		public virtual Task Initialize(object navigationParameter)
		{
			// Stored before Initialize() is called so overrides of the parameterless overload can
			// read NavigationParameter.
			NavigationParameter = navigationParameter;

			return Initialize();
		}

		/// <summary>
		/// Subscribes to published events.
		/// </summary>
		public virtual void OnSubScribe()
		{
		}

		/// <summary>
		/// Publishes events.
		/// </summary>
		public virtual void OnPublish() { }

		/// <summary>
		/// Executed once view model is ready. Use it to intitate animations, start timers etc.
		/// Only ReportAnalyticsScreenView should be overriden, if there is no screen to be set OnReady method should be used.
		/// </summary>
		public virtual void OnReady() {
			// A null or empty report name skips analytics. Overrides must call base to keep the
			// screen report.
			if (String.IsNullOrEmpty(ReadyAnalyticsReport) == false) {
				AnalyticsService.SetScreen(ReadyAnalyticsReport);
			}			
		}

		/// <summary>
		/// Return null or empty to report no screen on ready.
		/// </summary>
		protected abstract string ReadyAnalyticsReport { get; }

		/// <summary>
		/// Only use this if overriding ReadyAnalyticsReport is not an option.
		/// </summary>
		/// <param name="screenName"></param>
		public virtual void ReportAnalyticsScreenView(string screenName) {
			AnalyticsService.SetScreen(screenName);
		}

		/// <summary>
		/// Method called when navigation lands on destination view (when view is visible to user).
		/// </summary>
		public virtual void OnAppear()
		{
		}

		/// <summary>
		/// Disposes of all resources used by this view model instance.
		/// </summary>
		public virtual void OnDestroy() 
		{
		}

		/// <summary>
		/// Main setup method used by navigation manager to initialize this view model instance for display. Performs async call to initialize view model.
		/// </summary>
		/// <param name="navigationParameter">The value passed by the navigation service while navigating to this view model.</param>
		/// <returns>
		/// Task that completes once async initialization has completed.
		/// </returns>
		public virtual Task Setup(object navigationParameter)
		{
			// An already initialized view model returns a completed task and does not subscribe,
			// publish or run OnReady again.
			if (!IsInitialized)
			{
				OnSubScribe();

				Logger.Debug("ViewModel {0} subscribe phase done.", this);

				// Runs whether Initialize succeeded or failed. A failure is logged and shown to
				// the user, and the view model is still marked initialized, so Setup does not
				// retry it.
				return Initialize(navigationParameter).ContinueWith(t =>
					{
						if (t.Exception != null)
						{
							Logger.Error("ViewModel {0} initialization failed: {1}.", this, t.Exception);

							Handle(t.Exception);
						}

						Logger.Debug("ViewModel {0} initialized.", this);

						IsInitialized = true;
					})
						.ContinueWith(t =>
						              	{
						              		OnPublish();
						              		Logger.Debug("ViewModel {0} publish phase done.", this);
						              		GardevexApplication.Current.NavigationInProgress = false;
						              		OnReady();
						              		Logger.Debug("ViewModel {0} ready phase done.", this);
						              	});
			}

			// Reached only when already initialized.
			return Task.FromResult(true);
		}

		/// <summary>
		/// Called when view is attached to view model
		/// </summary>
		public virtual void AttachedToView() {
			
		}

		/// <summary>
		/// Method that shares something on different social networks.
		/// The default method for choosing social target (<see cref="ChooseShareTarget"/>) can be used to pick the network.
		/// </summary>
		/// <param name="shareInfo">What to share.</param>
		protected async void Share(SocialNetworkSharingInfo shareInfo)
		{
			// Stays false for networks other than Facebook and Twitter, so nothing is shown or
			// reported for them.
			var result = false;

			if (shareInfo.SocialNetwork == SocialNetwork.Facebook)
			{
				result = PlatformSpecificProvider.ShareOnSocialNetwork(shareInfo);

				if (!result)
				{
					// Device.OnPlatform takes the iOS, Android and Windows Phone values in that
					// order, so iOS asks for a Settings login, Android asks for the app, and
					// Windows Phone gets an empty message.
					var message = Device.OnPlatform("Please log in to Facebook account in Settings to be able to share!", "Please download Facebook app to be able to share!", "");

					await NavigationManager.ShowMessageBox("Facebook", message, "Ok");
				}
			}

			if (shareInfo.SocialNetwork == SocialNetwork.Twitter)
			{
				if (PlatformSpecificProvider.IsSocialNetworkAvailable(SocialNetwork.Twitter))
				{
					// Only Android asks, and only while the shared static flag is still true.
					if (Device.OS == TargetPlatform.Android && _shouldAskTwitterNavigate)
					{
						var content =
							"You need to be logged into your Twitter account to tweet this. If you are not logged in at the moment, the Twitter login screen will take you out of the Gardevex app. Do you want to continue?";

						var navigate = await NavigationManager.ShowMessageBox("Twitter", content, "YES", "CANCEL");

						// Cleared before the answer is checked, so a CANCEL also suppresses the
						// prompt from then on.
						_shouldAskTwitterNavigate = false;

						if (!navigate)
						{
							// A declined prompt returns before the failure message and the
							// analytics report.
							return;
						}
					}

					result = PlatformSpecificProvider.ShareOnSocialNetwork(shareInfo);
				}

				// Also reached when Twitter is unavailable, since result is still false.
				if (!result)
				{
					var message = Device.OnPlatform("Please log in to Twitter account in Settings to be able to share!", "Please download Twitter app to be able to share!", "");

					await NavigationManager.ShowMessageBox("Twitter", message, "Ok");
				}
			}

			if (result)
			{
				// Reported only after a successful share, through the overridable method so
				// subclasses can redirect it.
				ReportAnalyticsScreenView(shareInfo.AnalyticsReport);
			}
		}

		/// <summary>
		/// This method should be called (from ViewModel) to choose target of the share.
		/// </summary>
		/// <returns>Chosen target.</returns>
		protected virtual async Task<SocialNetwork> ChooseShareTarget()
		{
			// The options are the enum names themselves, so the chosen text parses back into the
			// enum.
			var options = new[] { SocialNetwork.Facebook.ToString(), SocialNetwork.Twitter.ToString() };

			var result = await NavigationManager.ShowActionSheet("Share", "Cancel", options);

			SocialNetwork target;

			// Cancel, a dismissal or a null result does not parse, and ends in the exception
			// below, so callers must catch it to handle cancelling.
			if (Enum.TryParse(result, out target))
			{
				return target;
			}

			throw new NotSupportedException("Unknown share target: " + result);
		}
	}
}
