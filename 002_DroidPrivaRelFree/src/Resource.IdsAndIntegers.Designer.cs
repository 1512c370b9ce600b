#pragma warning disable 1591

namespace Droid.PrivaRel.Free {
	
	
	public partial class Resource {
		
		public class Id {
			
			public const int action0 = 2131558818;
			
			public const int action_bar = 2131558521;
			
			public const int action_bar_activity_content = 2131558401;
			
			public const int action_bar_container = 2131558520;
			
			public const int action_bar_root = 2131558516;
			
			public const int action_bar_spinner = 2131558402;
			
			public const int action_bar_subtitle = 2131558487;
			
			public const int action_bar_title = 2131558486;
			
			public const int action_container = 2131558815;
			
			public const int action_context_bar = 2131558522;
			
			public const int action_divider = 2131558822;
			
			public const int action_image = 2131558816;
			
			public const int action_menu_divider = 2131558403;
			
			public const int action_menu_presenter = 2131558404;
			
			public const int action_mode_bar = 2131558518;
			
			public const int action_mode_bar_stub = 2131558517;
			
			public const int action_mode_close_button = 2131558488;
			
			public const int action_text = 2131558817;
			
			public const int actions = 2131558831;
			
			public const int activity_chooser_view_content = 2131558489;
			
			public const int @add = 2131558449;
			
			public const int adjust_height = 2131558415;
			
			public const int adjust_width = 2131558416;
			
			public const int alertTitle = 2131558509;
			
			public const int all = 2131558479;
			
			public const int always = 2131558459;
			
			public const int amButton = 2131558868;
			
			public const int answerBg = 2131558841;
			
			public const int answerButton = 2131558840;
			
			public const int answerButton1 = 2131558541;
			
			public const int answerButton2 = 2131558542;
			
			public const int answerInPercent1 = 2131558546;
			
			public const int answerInPercent2 = 2131558551;
			
			public const int answerItem = 2131558557;
			
			public const int answerPercent = 2131558844;
			
			public const int answerTitle = 2131558845;
			
			public const int answerTitle1 = 2131558547;
			
			public const int answerTitle2 = 2131558552;
			
			public const int answersLayout1 = 2131558543;
			
			public const int answersLayout2 = 2131558548;
			
			public const int appBarLayout = 2131558536;
			
			public const int appbar = 2131558894;
			
			public const int auto = 2131558421;
			
			public const int autoUpdateProgressBar = 2131558727;
			
			public const int automatic = 2131558435;
			
			public const int beginning = 2131558456;
			
			public const int bgLeft = 2131558783;
			
			public const int bgProgressBar = 2131558666;
			
			public const int bgRight = 2131558784;
			
			public const int binaryPollContainer = 2131558553;
			
			public const int binaryPollView = 2131558758;
			
			public const int bottom = 2131558429;
			
			public const int bottomSheetChatMessageActions = 2131558572;
			
			public const int box_count = 2131558427;
			
			public const int btnWriteComment = 2131558612;
			
			public const int button = 2131558428;
			
			public const int buttonAction = 2131558862;
			
			public const int buttonBetAway = 2131558722;
			
			public const int buttonBetCompany = 2131558723;
			
			public const int buttonBetDraw = 2131558721;
			
			public const int buttonBetHome = 2131558720;
			
			public const int buttonCommentsCount = 2131558658;
			
			public const int buttonFacebookLogin = 2131558703;
			
			public const int buttonGoogleLogin = 2131558704;
			
			public const int buttonLogOut = 2131558698;
			
			public const int buttonNewMessages = 2131558570;
			
			public const int buttonPanel = 2131558496;
			
			public const int buttonReplyTo = 2131558573;
			
			public const int buttonReportComment = 2131558574;
			
			public const int buttonSend = 2131558569;
			
			public const int cancel_action = 2131558819;
			
			public const int cancel_button = 2131558604;
			
			public const int center = 2131558432;
			
			public const int centerView = 2131558793;
			
			public const int center_horizontal = 2131558469;
			
			public const int center_vertical = 2131558470;
			
			public const int chatRoot = 2131558558;
			
			public const int checkbox = 2131558512;
			
			public const int chronometer = 2131558827;
			
			public const int circleProgressBar = 2131558598;
			
			public const int circleView = 2131558848;
			
			public const int circleView2 = 2131558850;
			
			public const int circleView3 = 2131558852;
			
			public const int clamp = 2131558483;
			
			public const int clip_horizontal = 2131558475;
			
			public const int clip_vertical = 2131558476;
			
			public const int collapseActionView = 2131558460;
			
			public const int collapsingToolbar = 2131558895;
			
			public const int com_facebook_body_frame = 2131558606;
			
			public const int com_facebook_button_xout = 2131558608;
			
			public const int com_facebook_device_auth_instructions = 2131558603;
			
			public const int com_facebook_fragment_container = 2131558600;
			
			public const int com_facebook_login_activity_progress_bar = 2131558605;
			
			public const int com_facebook_tooltip_bubble_view_bottom_pointer = 2131558610;
			
			public const int com_facebook_tooltip_bubble_view_text_body = 2131558609;
			
			public const int com_facebook_tooltip_bubble_view_top_pointer = 2131558607;
			
			public const int confirmation_code = 2131558601;
			
			public const int container = 2131558782;
			
			public const int contentPanel = 2131558499;
			
			public const int coordinator = 2131558893;
			
			public const int coordinatorLayout = 2131558614;
			
			public const int custom = 2131558506;
			
			public const int customPanel = 2131558505;
			
			public const int dark = 2131558422;
			
			public const int deafaultUserProfileView = 2131558900;
			
			public const int decor_content_parent = 2131558519;
			
			public const int default_activity_button = 2131558492;
			
			public const int design_bottom_sheet = 2131558619;
			
			public const int design_menu_item_action_area = 2131558626;
			
			public const int design_menu_item_action_area_stub = 2131558625;
			
			public const int design_menu_item_text = 2131558624;
			
			public const int design_navigation_view = 2131558623;
			
			public const int dialogContainer = 2131558863;
			
			public const int disableHome = 2131558443;
			
			public const int display_always = 2131558436;
			
			public const int doneButton = 2131558672;
			
			public const int drawerLayout = 2131558707;
			
			public const int editTextMessage = 2131558568;
			
			public const int edit_query = 2131558523;
			
			public const int end = 2131558457;
			
			public const int end_padder = 2131558837;
			
			public const int enterAlways = 2131558464;
			
			public const int enterAlwaysCollapsed = 2131558465;
			
			public const int exitUntilCollapsed = 2131558466;
			
			public const int expand_activities_button = 2131558490;
			
			public const int expanded_menu = 2131558511;
			
			public const int fabShare = 2131558753;
			
			public const int fbButton = 2131558865;
			
			public const int fill = 2131558477;
			
			public const int fill_horizontal = 2131558478;
			
			public const int fill_vertical = 2131558471;
			
			public const int @fixed = 2131558481;
			
			public const int fragmentContainer = 2131558708;
			
			public const int framelayout_title = 2131558896;
			
			public const int fullScreenVideoContainer = 2131558709;
			
			public const int gallery = 2131558664;
			
			public const int galleryPhotoView = 2131558665;
			
			public const int home = 2131558405;
			
			public const int homeAsUp = 2131558444;
			
			public const int icAnswerVote = 2131558843;
			
			public const int icAnswerVote1 = 2131558545;
			
			public const int icAnswerVote2 = 2131558550;
			
			public const int icon = 2131558494;
			
			public const int iconBetCompany = 2131558724;
			
			public const int iconBetCompanySmall = 2131558712;
			
			public const int icon_frame = 2131558856;
			
			public const int icon_group = 2131558832;
			
			public const int icon_only = 2131558418;
			
			public const int ifRoom = 2131558461;
			
			public const int image = 2131558491;
			
			public const int imageAction = 2131558635;
			
			public const int imageArrow = 2131558632;
			
			public const int imageBg = 2131558628;
			
			public const int imageButtonLeft = 2131558736;
			
			public const int imageButtonRight = 2131558738;
			
			public const int imageFav = 2131558631;
			
			public const int imageLogo = 2131558634;
			
			public const int imageView = 2131558629;
			
			public const int imageViewActionButton = 2131558804;
			
			public const int imageViewAlarm = 2131558796;
			
			public const int imageViewArrow = 2131558597;
			
			public const int imageViewBg = 2131558787;
			
			public const int imageViewCloseBtn = 2131558864;
			
			public const int imageViewClubLogo = 2131558881;
			
			public const int imageViewContainer = 2131558640;
			
			public const int imageViewContinueArrow = 2131558701;
			
			public const int imageViewEmptyChatIcon = 2131558560;
			
			public const int imageViewFieldBg = 2131558769;
			
			public const int imageViewIcon = 2131558797;
			
			public const int imageViewIncidentIcon = 2131558754;
			
			public const int imageViewLoadingBg = 2131558688;
			
			public const int imageViewLogo = 2131558578;
			
			public const int imageViewMenuBg = 2131558801;
			
			public const int imageViewPhoto = 2131558872;
			
			public const int imageViewPhotoIcon = 2131558641;
			
			public const int imageViewPlayerLogo = 2131558684;
			
			public const int imageViewPlayerLogo1 = 2131558676;
			
			public const int imageViewPlayerLogo2 = 2131558680;
			
			public const int imageViewPollCount = 2131558555;
			
			public const int imageViewReplyToArrow = 2131558582;
			
			public const int imageViewReplyToClose = 2131558566;
			
			public const int imageViewShare = 2131558761;
			
			public const int imageViewShareFloatingButton = 2131558663;
			
			public const int imageViewTeam1Logo = 2131558748;
			
			public const int imageViewTeam2Logo = 2131558752;
			
			public const int imageViewTeamLogo = 2131558685;
			
			public const int imageViewTeamLogo1 = 2131558677;
			
			public const int imageViewTeamLogo2 = 2131558681;
			
			public const int imageViewUserLogo = 2131558694;
			
			public const int imgIcon = 2131558731;
			
			public const int inAppNotificationClose = 2131558670;
			
			public const int inAppNotificationContainer = 2131558667;
			
			public const int inAppNotificationIcon = 2131558668;
			
			public const int inAppNotificationText = 2131558669;
			
			public const int info = 2131558828;
			
			public const int info_container = 2131558742;
			
			public const int inline = 2131558430;
			
			public const int item_touch_helper_previous_elevation = 2131558400;
			
			public const int large = 2131558438;
			
			public const int largeLabel = 2131558617;
			
			public const int layoutActionPanel = 2131558802;
			
			public const int layoutAnswersCount = 2131558661;
			
			public const int layoutButtons = 2131558540;
			
			public const int layoutCommentsDefault = 2131558611;
			
			public const int layoutCommentsFloatingPanel = 2131558613;
			
			public const int layoutContinue = 2131558699;
			
			public const int layoutDateSourceBottom = 2131558646;
			
			public const int layoutDateSourceTop = 2131558637;
			
			public const int layoutEmptyChat = 2131558559;
			
			public const int layoutEventInfo = 2131558729;
			
			public const int layoutEventInfoCenter = 2131558730;
			
			public const int layoutEventInfoLeft = 2131558732;
			
			public const int layoutEventInfoRight = 2131558737;
			
			public const int layoutEventTextInfoLeft = 2131558733;
			
			public const int layoutEventTextInfoRight = 2131558739;
			
			public const int layoutFieldContainer = 2131558768;
			
			public const int layoutImageContainer = 2131558659;
			
			public const int layoutLineDate = 2131558587;
			
			public const int layoutLineReplyToMessage = 2131558584;
			
			public const int layoutLineReplyToTitle = 2131558581;
			
			public const int layoutLineUserInfo = 2131558577;
			
			public const int layoutMenuHeader = 2131558800;
			
			public const int layoutMessageBubble = 2131558589;
			
			public const int layoutMessageContainer = 2131558576;
			
			public const int layoutMoreContainer = 2131558651;
			
			public const int layoutPlayerLogoContainer = 2131558683;
			
			public const int layoutToolbarMatchInfo = 2131558747;
			
			public const int layoutTopCommentsFooter = 2131558594;
			
			public const int layoutTopCommentsHeader = 2131558596;
			
			public const int left = 2131558433;
			
			public const int light = 2131558423;
			
			public const int line1 = 2131558833;
			
			public const int line3 = 2131558835;
			
			public const int lineupContentContainer = 2131558765;
			
			public const int list = 2131558857;
			
			public const int listMode = 2131558441;
			
			public const int list_item = 2131558493;
			
			public const int llMsgCompose = 2131558567;
			
			public const int llReplyToContainer = 2131558563;
			
			public const int loadingView = 2131558571;
			
			public const int logOutIcon = 2131558697;
			
			public const int masked = 2131558917;
			
			public const int matchScorersContainer = 2131558792;
			
			public const int media_actions = 2131558821;
			
			public const int menu_save_photo = 2131558919;
			
			public const int menu_share = 2131558918;
			
			public const int menu_share_external = 2131558920;
			
			public const int menu_subscribe = 2131558921;
			
			public const int menu_wiki = 2131558922;
			
			public const int messenger_send_button = 2131558806;
			
			public const int middle = 2131558458;
			
			public const int mini = 2131558480;
			
			public const int mirror = 2131558484;
			
			public const int moPubNativeAdView = 2131558807;
			
			public const int multiply = 2131558450;
			
			public const int native_ad_button = 2131558814;
			
			public const int native_ad_icon_image = 2131558808;
			
			public const int native_ad_main_image = 2131558812;
			
			public const int native_ad_privacy = 2131558810;
			
			public const int native_ad_text = 2131558813;
			
			public const int native_ad_title = 2131558809;
			
			public const int navigation_header_container = 2131558622;
			
			public const int never = 2131558462;
			
			public const int never_display = 2131558437;
			
			public const int none = 2131558417;
			
			public const int normal = 2131558439;
			
			public const int notification_background = 2131558830;
			
			public const int notification_main_column = 2131558824;
			
			public const int notification_main_column_container = 2131558823;
			
			public const int nvMenu = 2131558710;
			
			public const int open_graph = 2131558424;
			
			public const int page = 2131558425;
			
			public const int pageIndicator = 2131558655;
			
			public const int parallax = 2131558473;
			
			public const int parentPanel = 2131558498;
			
			public const int percentCircleProgress = 2131558599;
			
			public const int pin = 2131558474;
			
			public const int playerNumberLayout = 2131558883;
			
			public const int pollView = 2131558662;
			
			public const int predictAnswerC = 2131558778;
			
			public const int predictAnswerL = 2131558776;
			
			public const int predictAnswerR = 2131558780;
			
			public const int predictContainer = 2131558772;
			
			public const int predictionAnswerCenter = 2131558851;
			
			public const int predictionAnswerLeft = 2131558849;
			
			public const int predictionAnswerRight = 2131558853;
			
			public const int predictionButton1 = 2131558775;
			
			public const int predictionButton2 = 2131558777;
			
			public const int predictionButton3 = 2131558779;
			
			public const int predictionCount = 2131558847;
			
			public const int predictionQuestion = 2131558774;
			
			public const int predictionResultView = 2131558781;
			
			public const int prefCards = 2131558912;
			
			public const int prefChat = 2131558908;
			
			public const int prefGoals = 2131558911;
			
			public const int prefHotNews = 2131558907;
			
			public const int prefLanguage = 2131558915;
			
			public const int prefMatchAnnouncement = 2131558909;
			
			public const int prefMatchStart = 2131558910;
			
			public const int prefNightMode = 2131558914;
			
			public const int prefResult = 2131558913;
			
			public const int profileToolbar = 2131558897;
			
			public const int profileUnitContainer = 2131558903;
			
			public const int progress_bar = 2131558602;
			
			public const int progress_circular = 2131558406;
			
			public const int progress_horizontal = 2131558407;
			
			public const int questionContainer = 2131558773;
			
			public const int radio = 2131558514;
			
			public const int recyclerView = 2131558562;
			
			public const int recyclerViewContainer = 2131558899;
			
			public const int recyclerViewHotMatches = 2131558654;
			
			public const int recyclerViewTopComments = 2131558650;
			
			public const int refereeTextView = 2131558746;
			
			public const int refereeTitleTextView = 2131558745;
			
			public const int repeat = 2131558485;
			
			public const int resultBg = 2131558842;
			
			public const int resultBg1 = 2131558544;
			
			public const int resultBg2 = 2131558549;
			
			public const int resultContainer = 2131558846;
			
			public const int right = 2131558434;
			
			public const int right_icon = 2131558829;
			
			public const int right_side = 2131558825;
			
			public const int rvMainMenu = 2131558711;
			
			public const int screen = 2131558451;
			
			public const int scroll = 2131558467;
			
			public const int scrollIndicatorDown = 2131558504;
			
			public const int scrollIndicatorUp = 2131558500;
			
			public const int scrollView = 2131558501;
			
			public const int scrollViewMain = 2131558636;
			
			public const int scrollable = 2131558482;
			
			public const int search_badge = 2131558525;
			
			public const int search_bar = 2131558524;
			
			public const int search_button = 2131558526;
			
			public const int search_close_btn = 2131558531;
			
			public const int search_edit_frame = 2131558527;
			
			public const int search_go_btn = 2131558533;
			
			public const int search_mag_icon = 2131558528;
			
			public const int search_plate = 2131558529;
			
			public const int search_src_text = 2131558530;
			
			public const int search_voice_btn = 2131558534;
			
			public const int seekbar = 2131558858;
			
			public const int seekbar_value = 2131558859;
			
			public const int select_dialog_listview = 2131558535;
			
			public const int sharePanelView = 2131558649;
			
			public const int sharePredictionButton = 2131558855;
			
			public const int shortcut = 2131558513;
			
			public const int showCustom = 2131558445;
			
			public const int showHome = 2131558446;
			
			public const int showTitle = 2131558447;
			
			public const int small = 2131558440;
			
			public const int smallLabel = 2131558616;
			
			public const int snackbar_action = 2131558621;
			
			public const int snackbar_text = 2131558620;
			
			public const int snap = 2131558468;
			
			public const int spacer = 2131558497;
			
			public const int spinner = 2131558726;
			
			public const int split_action_bar = 2131558408;
			
			public const int src_atop = 2131558452;
			
			public const int src_in = 2131558453;
			
			public const int src_over = 2131558454;
			
			public const int standard = 2131558419;
			
			public const int start = 2131558472;
			
			public const int status_bar_latest_event_content = 2131558820;
			
			public const int submenuarrow = 2131558515;
			
			public const int submit_area = 2131558532;
			
			public const int swipeRefreshLayout = 2131558674;
			
			public const int swipeRefreshLayoutRoot = 2131558725;
			
			public const int switchWidget = 2131558860;
			
			public const int tabMode = 2131558442;
			
			public const int tabs = 2131558539;
			
			public const int tagView = 2131558880;
			
			public const int team1ScorerContainer = 2131558794;
			
			public const int team2ScorerContainer = 2131558795;
			
			public const int text = 2131558836;
			
			public const int text2 = 2131558834;
			
			public const int textSpacerNoButtons = 2131558503;
			
			public const int textSpacerNoTitle = 2131558502;
			
			public const int textView = 2131558630;
			
			public const int textViewAppName = 2131558861;
			
			public const int textViewBadge = 2131558882;
			
			public const int textViewBetAway = 2131558717;
			
			public const int textViewBetAwayValue = 2131558718;
			
			public const int textViewBetDraw = 2131558715;
			
			public const int textViewBetDrawValue = 2131558716;
			
			public const int textViewBetHome = 2131558713;
			
			public const int textViewBetHomeValue = 2131558714;
			
			public const int textViewBornTitle = 2131558885;
			
			public const int textViewBornValue = 2131558886;
			
			public const int textViewButtonText = 2131558700;
			
			public const int textViewComment = 2131558757;
			
			public const int textViewCommentsCount = 2131558595;
			
			public const int textViewCount = 2131558838;
			
			public const int textViewCountdown = 2131558749;
			
			public const int textViewCountryTitle = 2131558887;
			
			public const int textViewCountryValue = 2131558888;
			
			public const int textViewDate = 2131558575;
			
			public const int textViewDateBottom = 2131558647;
			
			public const int textViewDateTop = 2131558638;
			
			public const int textViewDays = 2131558759;
			
			public const int textViewDifference = 2131558879;
			
			public const int textViewDraws = 2131558877;
			
			public const int textViewEmptyChatMessage = 2131558561;
			
			public const int textViewFavBtn = 2131558538;
			
			public const int textViewFavCount = 2131558892;
			
			public const int textViewFifaRating = 2131558891;
			
			public const int textViewFirstLine = 2131558592;
			
			public const int textViewFormation1 = 2131558767;
			
			public const int textViewFormation2 = 2131558771;
			
			public const int textViewGames = 2131558875;
			
			public const int textViewGreeting = 2131558702;
			
			public const int textViewHeight = 2131558870;
			
			public const int textViewHeightTitle = 2131558889;
			
			public const int textViewHeightValue = 2131558890;
			
			public const int textViewLeft = 2131558785;
			
			public const int textViewLeft1 = 2131558734;
			
			public const int textViewLeft2 = 2131558735;
			
			public const int textViewLikesCount = 2131558580;
			
			public const int textViewLoadingDescription = 2131558690;
			
			public const int textViewLoadingHeader = 2131558689;
			
			public const int textViewLogOut = 2131558696;
			
			public const int textViewLosses = 2131558878;
			
			public const int textViewMain = 2131558798;
			
			public const int textViewMakeBet = 2131558719;
			
			public const int textViewMessage = 2131558586;
			
			public const int textViewMinute = 2131558755;
			
			public const int textViewMoreLabel = 2131558652;
			
			public const int textViewMoreSource = 2131558653;
			
			public const int textViewName = 2131558873;
			
			public const int textViewNewMessages = 2131558591;
			
			public const int textViewNote = 2131558671;
			
			public const int textViewNumber = 2131558871;
			
			public const int textViewNumber1 = 2131558675;
			
			public const int textViewNumber2 = 2131558682;
			
			public const int textViewPenaltyScore = 2131558788;
			
			public const int textViewPhotosCount = 2131558642;
			
			public const int textViewPlayerName = 2131558687;
			
			public const int textViewPlayerName1 = 2131558678;
			
			public const int textViewPlayerName2 = 2131558679;
			
			public const int textViewPlayerNumber = 2131558686;
			
			public const int textViewPlayerType = 2131558884;
			
			public const int textViewPoints = 2131558874;
			
			public const int textViewPollCount = 2131558556;
			
			public const int textViewPollLabel = 2131558660;
			
			public const int textViewPollTitle = 2131558554;
			
			public const int textViewPrivacyPolicy = 2131558705;
			
			public const int textViewProfile = 2131558803;
			
			public const int textViewProfileContent = 2131558904;
			
			public const int textViewProfileDefault = 2131558901;
			
			public const int textViewRank = 2131558839;
			
			public const int textViewReply = 2131558588;
			
			public const int textViewReplyToCaption = 2131558564;
			
			public const int textViewReplyToMessage = 2131558585;
			
			public const int textViewReplyToTitle = 2131558583;
			
			public const int textViewReplyToUserName = 2131558590;
			
			public const int textViewReplyToUsername = 2131558565;
			
			public const int textViewRight = 2131558786;
			
			public const int textViewRight1 = 2131558740;
			
			public const int textViewRight2 = 2131558741;
			
			public const int textViewRound = 2131558790;
			
			public const int textViewScore1 = 2131558750;
			
			public const int textViewScore2 = 2131558751;
			
			public const int textViewSeason = 2131558791;
			
			public const int textViewSecondLine = 2131558593;
			
			public const int textViewSecondary = 2131558799;
			
			public const int textViewSmallTitle = 2131558644;
			
			public const int textViewSource = 2131558657;
			
			public const int textViewSourceBottom = 2131558648;
			
			public const int textViewSourceTop = 2131558639;
			
			public const int textViewSponsored = 2131558811;
			
			public const int textViewStatus = 2131558789;
			
			public const int textViewSubstitutionSubtitle = 2131558764;
			
			public const int textViewSubstitutionTeam = 2131558763;
			
			public const int textViewSubstitutionTitle = 2131558762;
			
			public const int textViewSubtitle = 2131558656;
			
			public const int textViewTeam1Title = 2131558766;
			
			public const int textViewTeam2Title = 2131558770;
			
			public const int textViewTeamName = 2131558756;
			
			public const int textViewTermsOfUse = 2131558706;
			
			public const int textViewTime = 2131558760;
			
			public const int textViewTimeLabel = 2131558905;
			
			public const int textViewTitle = 2131558633;
			
			public const int textViewTopLabel = 2131558673;
			
			public const int textViewUnseenCount = 2131558805;
			
			public const int textViewUserName = 2131558579;
			
			public const int textViewUserNickName = 2131558695;
			
			public const int textViewWeight = 2131558869;
			
			public const int textViewWins = 2131558876;
			
			public const int text_input_password_toggle = 2131558627;
			
			public const int textinput_counter = 2131558412;
			
			public const int textinput_error = 2131558413;
			
			public const int time = 2131558826;
			
			public const int title = 2131558495;
			
			public const int titleDividerNoCustom = 2131558510;
			
			public const int title_template = 2131558508;
			
			public const int toolbar = 2131558537;
			
			public const int toolbarIcon = 2131558692;
			
			public const int toolbarLogOutIcon = 2131558898;
			
			public const int toolbarMy = 2131558691;
			
			public const int toolbarTitle = 2131558693;
			
			public const int top = 2131558431;
			
			public const int topPanel = 2131558507;
			
			public const int touch_outside = 2131558618;
			
			public const int transition_current_scene = 2131558410;
			
			public const int transition_scene_layoutid_cache = 2131558411;
			
			public const int twButton = 2131558866;
			
			public const int unknown = 2131558426;
			
			public const int up = 2131558409;
			
			public const int useLogo = 2131558448;
			
			public const int userPredictionResult = 2131558854;
			
			public const int venueTextView = 2131558744;
			
			public const int venueTitleTextView = 2131558743;
			
			public const int videoContainer = 2131558906;
			
			public const int videoWebView = 2131558643;
			
			public const int viewDependency = 2131558902;
			
			public const int viewPager = 2131558615;
			
			public const int viewVerticalLine = 2131558728;
			
			public const int view_offset_helper = 2131558414;
			
			public const int visible = 2131558916;
			
			public const int waButton = 2131558867;
			
			public const int webView = 2131558645;
			
			public const int wide = 2131558420;
			
			public const int withText = 2131558463;
			
			public const int wrap_content = 2131558455;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class Integer
		{
			public const int abc_config_activityDefaultDur = 2131230721;
			
			public const int abc_config_activityShortDur = 2131230722;
			
			public const int cancel_button_image_alpha = 2131230723;
			
			public const int design_snackbar_text_max_lines = 2131230725;
			
			public const int status_bar_notification_info_maxnum = 2131230724;
			
			public const int app_bar_elevation_anim_duration = 2131230726;
			
			public const int bottom_sheet_slide_duration = 2131230727;
			
			public const int hide_password_duration = 2131230728;
			
			public const int show_password_duration = 2131230729;
			
			public const int google_play_services_version = 2131230720;
			
			public const int simpletooltip_overlay_alpha = 2131230730;
			
			public const int simpletooltip_animation_duration = 2131230731;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
	}
}
#pragma warning restore 1591
