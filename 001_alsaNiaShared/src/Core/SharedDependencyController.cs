/*
 * Builds and returns a Unity dependency-injection container for the shared payment code. Two
 * caller-supplied objects, configuration access and data access, go in as ready instances. Then a
 * fixed set of common controller mappings is registered, all as per-container singletons. Finally
 * the configured gateway picks which gateway-specific implementations fill the remaining
 * interfaces. Nothing is built during registration: Unity creates each object on its first
 * resolve, so callers resolve from the returned container only after this method finishes.
 */
using Elderix.Utilities.Exceptions;
using alsaNia.Shared.Control;
using alsaNia.Shared.Control.Automation;
using alsaNia.Shared.Control.CreditCards;
using alsaNia.Shared.Control.Helpers;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using Unity;
using Unity.Lifetime;

namespace alsaNia.Shared.Core {
	/// <summary>
	/// Holds no state; each call to its method produces an independent container with its own set
	/// of singletons.
	/// </summary>
	public class SharedDependencyController {
		/// <summary>
		/// Registers the passed-in controllers, the common mappings and one gateway's mappings into
		/// a new container and returns it. Throws MissingCaseInSwitchStatementException when the
		/// configured gateway has no case below.
		/// </summary>
		public UnityContainer GetUnityContainer(IConfigurationController configurationController,
			IDataAccessController dataAccessController) {
			// A new container per call, so two calls never share singleton instances even when
			// given the same arguments.
			var container = new UnityContainer();
			// These two objects are registered as existing instances. The container hands them out
			// as they are and creates no new ones. They must be registered before the Resolve call
			// below, which reads the gateway setting through the configuration controller.
			container.RegisterInstance<IConfigurationController>(configurationController);
			container.RegisterInstance<IDataAccessController>(dataAccessController);
			// Common
			container.RegisterType<IGatewayNameController, GatewayNameController>(new ContainerControlledLifetimeManager());
			container.RegisterType<ITokenRequestRepositoryController, TokenRequestRepositoryController>(new ContainerControlledLifetimeManager());
			container.RegisterType<ICurrencyLimiterController, CurrencyLimiterController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IOneTimeCreditCardLinkRepositoryController, OneTimeCreditCardLinkRepositoryController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IOneTimeCreditCardLinkController, OneTimeCreditCardLinkController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IOneTimeCreditCardIncomingPaymentRepositoryController, OneTimeCreditCardIncomingPaymentRepositoryController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IOneTimeCreditCardRepositoryController, OneTimeCreditCardRepositoryController>
			(new ContainerControlledLifetimeManager());
			container.RegisterType<ICreditCardDatabaseDeletedController, CreditCardDatabaseDeletedController>
			(new ContainerControlledLifetimeManager());
			container.RegisterType<IBusinessPartnerCreditCardRepositoryController, BusinessPartnerCreditCardRepositoryController>
			(new ContainerControlledLifetimeManager());
			container.RegisterType<IDefaultCreditCardRepositoryController, DefaultCreditCardRepositoryController>
			(new ContainerControlledLifetimeManager());
			container.RegisterType<IContactPersonRepositoryController, ContactPersonRepositoryController>
			(new ContainerControlledLifetimeManager());
			container.RegisterType<IDocumentOneTimeCreditCardRepositoryController, DocumentOneTimeCreditCardController>
			(new ContainerControlledLifetimeManager());
			container.RegisterType<IInternalMessageRecipiantRepositoryController, InternalMessageRecipiantRepositoryController>
			(new ContainerControlledLifetimeManager());
			container.RegisterType<IDocumentRelationRepositoryController, DocumentRelationRepositoryController>
			(new ContainerControlledLifetimeManager());
			container.RegisterType<IDocumentRelationController, DocumentRelationController>
			(new ContainerControlledLifetimeManager());
			container.RegisterType<ILogRepositoryController, LogRepositoryController>
				(new ContainerControlledLifetimeManager());
			container.RegisterType<ILogController, LogController>
				(new ContainerControlledLifetimeManager());
			container.RegisterType<IAutomaticSettlementController, AutomaticSettlementController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IGatewayValidateCredentialsController, GatewayValidateCredentialsController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IGatewayInteractionLogController, GatewayInteractionGatewayInteractionLogController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IAuthorizationGatewayInteractionController, AuthorizationGatewayInteractionController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IAuthorizationGatewayInteractionRepositoryController, AuthorizationGatewayInteractionRepositoryController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IAuthorizationController, AuthorizationController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IMarkupController, MarkupController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IExchangeRateController, ExchangeRateController>(new ContainerControlledLifetimeManager());
			container.RegisterType<ICurrencyController, CurrencyController>(new ContainerControlledLifetimeManager());
			// The key here is AlsaNiaTermsConfigurationController itself, not an I-prefixed
			// interface, so consumers must ask for that exact type to get a
			// PaymentTermsConfigurationController.
			container.RegisterType<AlsaNiaTermsConfigurationController, PaymentTermsConfigurationController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IDocumentsRepositoryController, DocumentsRepositoryController>(new ContainerControlledLifetimeManager());
			container.RegisterType<IDocumentStatusController, DocumentStatusController>(new ContainerControlledLifetimeManager());
			// Gateway specific
			var configuration = container.Resolve<IConfigurationController>().GetConfiguration();
			// Each gateway case maps the same seven interfaces: IBusinessPartnerController,
			// IAdditionalActionAfterTransactionController,
			// IOneTimeCreditCardIncomingPaymentController, IOneTimeCreditCardController,
			// ICreditCardMappingController, IGatewayController and
			// IBusinessPartnerCreditCardController. Adding a gateway means supplying all seven, or
			// any common controller that depends on one of them fails to resolve.
			switch (configuration.Gateway) {
				// No gateway-specific types are registered here. Resolving any of the seven
				// gateway interfaces, or anything depending on them, then fails, because Unity
				// cannot construct an unmapped interface.
				case Gateways.None:
					break;
				case Gateways.SecureTrading:
					container.RegisterType<IBusinessPartnerController, SecureTradingBusinessPartnerController>(new ContainerControlledLifetimeManager());
					container.RegisterType<IAdditionalActionAfterTransactionController, SecureTradingAdditionalActionAfterTransactionController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IOneTimeCreditCardIncomingPaymentController, SecureTradingOneTimeCreditCardIncomingPaymentController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IOneTimeCreditCardController, SecureTradingOneTimeCreditCardController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<ICreditCardMappingController, SecureTradingCreditCardMappingController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IGatewayController, SecureTradingGatewayController>
					(new ContainerControlledLifetimeManager());
					// SecureTrading, CyberSource, Eway and Moneris all use this shared
					// BusinessPartnerCreditCardController; only AuthorizeNet maps the interface to
					// its own class.
					container.RegisterType<IBusinessPartnerCreditCardController, BusinessPartnerCreditCardController>(new ContainerControlledLifetimeManager());
					break;
				case Gateways.AuthorizeNet:
					// IAuthorizeLevel2DataController is registered in this case only. Code that
					// depends on it can be resolved only when the configured gateway is
					// AuthorizeNet.
					container.RegisterType<IAuthorizeLevel2DataController, AuthorizeLevel2DataController>
						(new ContainerControlledLifetimeManager());
					container.RegisterType<IBusinessPartnerController, AuthorizeBusinessPartnerController>
						(new ContainerControlledLifetimeManager());
					container.RegisterType<IAdditionalActionAfterTransactionController, AuthorizeAdditionalActionAfterTransactionController>(new ContainerControlledLifetimeManager());
					container.RegisterType<IOneTimeCreditCardIncomingPaymentController, AuthorizeOneTimeCreditCardIncomingPaymentController>
						(new ContainerControlledLifetimeManager());
					container.RegisterType<IOneTimeCreditCardController, AuthorizeOneTimeCreditCardController>
						(new ContainerControlledLifetimeManager());
					container.RegisterType<ICreditCardMappingController, AuthorizeCreditCardMappingController>
						(new ContainerControlledLifetimeManager());
					container.RegisterType<IGatewayController, AuthorizeNetGatewayController>
						(new ContainerControlledLifetimeManager());
					// Unlike the other gateways, AuthorizeNet supplies its own business-partner
					// credit card controller. This case registers eight mappings in total,
					// counting the Level 2 data controller above.
					container.RegisterType<IBusinessPartnerCreditCardController, AuthorizeBusinessPartnerCreditCardController>(new ContainerControlledLifetimeManager());
					break;
				// CyberSource follows the same shape as SecureTrading: six gateway-prefixed
				// controllers plus the shared BusinessPartnerCreditCardController.
				case Gateways.CyberSource:
					container.RegisterType<IBusinessPartnerController, CyberSourceBusinessPartnerController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IAdditionalActionAfterTransactionController, CyberSourceAdditionalActionAfterTransactionController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IOneTimeCreditCardIncomingPaymentController, CyberSourceOneTimeCreditCardIncomingPaymentController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IOneTimeCreditCardController, CyberSourceOneTimeCreditCardController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<ICreditCardMappingController, CyberSourceCreditCardMappingController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IGatewayController, CyberSourceGatewayController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IBusinessPartnerCreditCardController, BusinessPartnerCreditCardController>(new ContainerControlledLifetimeManager());
					break;
				// Eway registers the same seven interfaces with Eway-prefixed implementations,
				// again reusing the shared BusinessPartnerCreditCardController.
				case Gateways.Eway:
					container.RegisterType<IBusinessPartnerController, EwayBusinessPartnerController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IAdditionalActionAfterTransactionController, EwayAdditionalActionAfterTransactionController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IOneTimeCreditCardIncomingPaymentController, EwayOneTimeCreditCardIncomingPaymentController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IOneTimeCreditCardController, EwayOneTimeCreditCardController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<ICreditCardMappingController, EwayCreditCardMappingController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IGatewayController, EwayGatewayController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IBusinessPartnerCreditCardController, BusinessPartnerCreditCardController>(new ContainerControlledLifetimeManager());
					break;
				// Moneris mirrors the Eway case: six Moneris-prefixed controllers plus the shared
				// BusinessPartnerCreditCardController.
				case Gateways.Moneris:
					container.RegisterType<IBusinessPartnerController, MonerisBusinessPartnerController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IAdditionalActionAfterTransactionController, MonerisAdditionalActionAfterTransactionController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IOneTimeCreditCardIncomingPaymentController, MonerisOneTimeCreditCardIncomingPaymentController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IOneTimeCreditCardController, MonerisOneTimeCreditCardController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<ICreditCardMappingController, MonerisCreditCardMappingController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IGatewayController, MonerisGatewayController>
					(new ContainerControlledLifetimeManager());
					container.RegisterType<IBusinessPartnerCreditCardController, BusinessPartnerCreditCardController>(new ContainerControlledLifetimeManager());
					break;
				default:
					// Reached for any Gateways value without a case above, such as a member added
					// to the enum later. The common registrations have already been made, but the
					// container is never returned, so the caller gets only the exception.
					throw new MissingCaseInSwitchStatementException(configuration.Gateway);
			}
			// The caller owns the container from here. The singleton controllers created from it
			// live as long as the container is kept.
			return container;
		}
	}
}
