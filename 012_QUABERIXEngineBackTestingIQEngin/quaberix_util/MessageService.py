# Relays the message batches of a back-test engine to the client's context.


class QuaberixMessageService(object):
    def __init__(self, ctx):
        # ctx: the client's context object; it takes each batch through PushMessage.
        self.ctx = ctx

    def message_callback(self, messages):
        # messages: a list of message dicts (title, datetime, instance_name, data).
        self.ctx.PushMessage(messages)
