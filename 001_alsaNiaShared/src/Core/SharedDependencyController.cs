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
	public class SharedDependencyController {
		/// <summary>
		/// Builds a new container on each call; the ContainerControlledLifetimeManager
		/// registrations make every service a single instance within that container, not across
		/// containers.
		/// </summary>
		public UnityContainer GetUnityContainer(IConfigurationController configurationController,
			IDataAccessController dataAccessController) {
			var s = new UnityContainer();
			// The two supplied controllers are registered as existing instances, so every service
			// that takes them receives the objects passed in by the caller.
			s.RegisterInstance<IConfigurationController>(configurationController);
			s.RegisterInstance<IDataAccessController>(dataAccessController);
			// Common
			s.RegisterType<IGatewayNameController, GatewayNameController>(new ContainerControlledLifetimeManager());
			s.RegisterType<ITokenRequestRepositoryController, TokenRequestRepositoryController>(new ContainerControlledLifetimeManager());
			s.RegisterType<ICurrencyLimiterController, CurrencyLimiterController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IOneTimeCreditCardLinkRepositoryController, OneTimeCreditCardLinkRepositoryController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IOneTimeCreditCardLinkController, OneTimeCreditCardLinkController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IOneTimeCreditCardIncomingPaymentRepositoryController, OneTimeCreditCardIncomingPaymentRepositoryController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IOneTimeCreditCardRepositoryController, OneTimeCreditCardRepositoryController>
			(new ContainerControlledLifetimeManager());
			s.RegisterType<ICreditCardDatabaseDeletedController, CreditCardDatabaseDeletedController>
			(new ContainerControlledLifetimeManager());
			s.RegisterType<IBusinessPartnerCreditCardRepositoryController, BusinessPartnerCreditCardRepositoryController>
			(new ContainerControlledLifetimeManager());
			s.RegisterType<IDefaultCreditCardRepositoryController, DefaultCreditCardRepositoryController>
			(new ContainerControlledLifetimeManager());
			s.RegisterType<IContactPersonRepositoryController, ContactPersonRepositoryController>
			(new ContainerControlledLifetimeManager());
			// The implementation name differs from the interface's repository naming; the mapping
			// is as registered here.
			s.RegisterType<IDocumentOneTimeCreditCardRepositoryController, DocumentOneTimeCreditCardController>
			(new ContainerControlledLifetimeManager());
			s.RegisterType<IInternalMessageRecipiantRepositoryController, InternalMessageRecipiantRepositoryController>
			(new ContainerControlledLifetimeManager());
			s.RegisterType<IDocumentRelationRepositoryController, DocumentRelationRepositoryController>
			(new ContainerControlledLifetimeManager());
			s.RegisterType<IDocumentRelationController, DocumentRelationController>
			(new ContainerControlledLifetimeManager());
			s.RegisterType<ILogRepositoryController, LogRepositoryController>
				(new ContainerControlledLifetimeManager());
			s.RegisterType<ILogController, LogController>
				(new ContainerControlledLifetimeManager());
			s.RegisterType<IAutomaticSettlementController, AutomaticSettlementController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IGatewayValidateCredentialsController, GatewayValidateCredentialsController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IGatewayInteractionLogController, GatewayInteractionGatewayInteractionLogController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IAuthorizationGatewayInteractionController, AuthorizationGatewayInteractionController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IAuthorizationGatewayInteractionRepositoryController, AuthorizationGatewayInteractionRepositoryController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IAuthorizationController, AuthorizationController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IMarkupController, MarkupController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IExchangeRateController, ExchangeRateController>(new ContainerControlledLifetimeManager());
			s.RegisterType<ICurrencyController, CurrencyController>(new ContainerControlledLifetimeManager());
			s.RegisterType<AlsaNiaTermsConfigurationController, PaymentTermsConfigurationController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IDocumentsRepositoryController, DocumentsRepositoryController>(new ContainerControlledLifetimeManager());
			s.RegisterType<IDocumentStatusController, DocumentStatusController>(new ContainerControlledLifetimeManager());
			// Gateway specific
			var m = s.Resolve<IConfigurationController>().GetConfiguration();
			// Each provider branch registers the same set of interfaces (card, customer, mapping,
			// gateway, one-time card, incoming payment and post-transaction action), so shared
			// services that depend on them resolve the same way whichever provider is configured.
			switch (m.Gateway) {
				// With no provider configured, none of the provider-bound interfaces are
				// registered, and resolving any of them, or any shared service that depends on
				// one, fails at resolve time rather than here.
				case Gateways.None:
					break;
				case Gateways.SecureTrading:
					s.RegisterType<IBusinessPartnerController, SecureTradingBusinessPartnerController>(new ContainerControlledLifetimeManager());
					s.RegisterType<IAdditionalActionAfterTransactionController, SecureTradingAdditionalActionAfterTransactionController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IOneTimeCreditCardIncomingPaymentController, SecureTradingOneTimeCreditCardIncomingPaymentController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IOneTimeCreditCardController, SecureTradingOneTimeCreditCardController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<ICreditCardMappingController, SecureTradingCreditCardMappingController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IGatewayController, SecureTradingGatewayController>
					(new ContainerControlledLifetimeManager());
					// SecureTrading, CyberSource, Eway and Moneris share the generic card
					// controller; only Authorize.Net registers its own.
					s.RegisterType<IBusinessPartnerCreditCardController, BusinessPartnerCreditCardController>(new ContainerControlledLifetimeManager());
					break;
				case Gateways.AuthorizeNet:
					// Only Authorize.Net registers the level-2 data service, so code resolving it
					// works only while that provider is configured.
					s.RegisterType<IAuthorizeLevel2DataController, AuthorizeLevel2DataController>
						(new ContainerControlledLifetimeManager());
					s.RegisterType<IBusinessPartnerController, AuthorizeBusinessPartnerController>
						(new ContainerControlledLifetimeManager());
					s.RegisterType<IAdditionalActionAfterTransactionController, AuthorizeAdditionalActionAfterTransactionController>(new ContainerControlledLifetimeManager());
					s.RegisterType<IOneTimeCreditCardIncomingPaymentController, AuthorizeOneTimeCreditCardIncomingPaymentController>
						(new ContainerControlledLifetimeManager());
					s.RegisterType<IOneTimeCreditCardController, AuthorizeOneTimeCreditCardController>
						(new ContainerControlledLifetimeManager());
					s.RegisterType<ICreditCardMappingController, AuthorizeCreditCardMappingController>
						(new ContainerControlledLifetimeManager());
					s.RegisterType<IGatewayController, AuthorizeNetGatewayController>
						(new ContainerControlledLifetimeManager());
					s.RegisterType<IBusinessPartnerCreditCardController, AuthorizeBusinessPartnerCreditCardController>(new ContainerControlledLifetimeManager());
					break;
				case Gateways.CyberSource:
					s.RegisterType<IBusinessPartnerController, CyberSourceBusinessPartnerController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IAdditionalActionAfterTransactionController, CyberSourceAdditionalActionAfterTransactionController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IOneTimeCreditCardIncomingPaymentController, CyberSourceOneTimeCreditCardIncomingPaymentController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IOneTimeCreditCardController, CyberSourceOneTimeCreditCardController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<ICreditCardMappingController, CyberSourceCreditCardMappingController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IGatewayController, CyberSourceGatewayController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IBusinessPartnerCreditCardController, BusinessPartnerCreditCardController>(new ContainerControlledLifetimeManager());
					break;
				case Gateways.Eway:
					s.RegisterType<IBusinessPartnerController, EwayBusinessPartnerController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IAdditionalActionAfterTransactionController, EwayAdditionalActionAfterTransactionController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IOneTimeCreditCardIncomingPaymentController, EwayOneTimeCreditCardIncomingPaymentController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IOneTimeCreditCardController, EwayOneTimeCreditCardController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<ICreditCardMappingController, EwayCreditCardMappingController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IGatewayController, EwayGatewayController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IBusinessPartnerCreditCardController, BusinessPartnerCreditCardController>(new ContainerControlledLifetimeManager());
					break;
				case Gateways.Moneris:
					s.RegisterType<IBusinessPartnerController, MonerisBusinessPartnerController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IAdditionalActionAfterTransactionController, MonerisAdditionalActionAfterTransactionController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IOneTimeCreditCardIncomingPaymentController, MonerisOneTimeCreditCardIncomingPaymentController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IOneTimeCreditCardController, MonerisOneTimeCreditCardController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<ICreditCardMappingController, MonerisCreditCardMappingController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IGatewayController, MonerisGatewayController>
					(new ContainerControlledLifetimeManager());
					s.RegisterType<IBusinessPartnerCreditCardController, BusinessPartnerCreditCardController>(new ContainerControlledLifetimeManager());
					break;
				// A provider value without a branch is rejected at start-up instead of leaving its
				// services unregistered and failing later on first use.
				default:
					throw new MissingCaseInSwitchStatementException(m.Gateway);
			}
			// The caller receives the container and resolves services from it; singletons live as
			// long as the container does.
			return s;
		}
	}
}
